using System;

namespace ClsDatabase
{
    /// <summary>
    /// 资金订单: one table a month, money_order_yyyyMM, made when first written.
    /// </summary>
    public class CDBMoney_order : CDBServer
    {
        public static string TableName(DateTime date)
        {
            return "money_order_" + date.ToString("yyyyMM");
        }

        /// <summary>
        /// The money orders of the months from begin to end, as one table expression for FROM:
        /// the union of those month tables that exist (an empty set when none does).
        /// </summary>
        public string MonthTables(DateTime begin, DateTime end)
        {
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            for (DateTime month = new DateTime(begin.Year, begin.Month, 1); month <= end; month = month.AddMonths(1))
            {
                if (Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @p0", TableName(month)) != null)
                {
                    parts.Add("SELECT * FROM " + TableName(month));
                }
            }
            if (parts.Count == 0)
            {
                parts.Add("SELECT NULL AS id, NULL AS order_id, 0 AS order_type, NULL AS user_id, 0 AS order_money, 0 AS user_money, NULL AS money_from, " +
                    "NULL AS order_bz, NULL AS other_order_id, NULL AS status, NULL AS is_xuxian, NULL AS date_time WHERE 0");
            }
            return "(" + string.Join(" UNION ALL ", parts) + ")";
        }

        /// <summary>
        /// Writes a money order into the table of the month of now; user_money is the balance
        /// after it.
        /// </summary>
        public void AddOrder(string is_xuxian, string order_id, string order_type, string user_id, double order_money, double user_money, string money_from, string order_bz, string other_order_id, string status)
        {
            string table = TableName(GetServerCurrentTime());
            Execute("CREATE TABLE IF NOT EXISTS " + table + " (" +
                "id INTEGER PRIMARY KEY AUTOINCREMENT, order_id TEXT NOT NULL, order_type INTEGER NOT NULL, user_id TEXT NOT NULL, " +
                "order_money REAL NOT NULL, user_money REAL NOT NULL, money_from TEXT NOT NULL, order_bz TEXT NOT NULL, " +
                "other_order_id TEXT NOT NULL, status TEXT NOT NULL, is_xuxian TEXT NOT NULL, date_time TEXT NOT NULL)");
            Execute("INSERT INTO " + table + " (order_id, order_type, user_id, order_money, user_money, money_from, order_bz, other_order_id, status, is_xuxian, date_time) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, datetime('now','localtime'))",
                order_id, Convert.ToInt32(order_type), user_id, order_money, user_money, money_from, order_bz, other_order_id ?? "", status, is_xuxian);
        }

        /// <summary>
        /// The money of the member's done (是) bet settlement orders (投注结算订单) from begin to end.
        /// </summary>
        public decimal GetTotalOrderMoneyById(string user_id, string begin_date, string end_date)
        {
            DateTime begin = Convert.ToDateTime(begin_date), end = Convert.ToDateTime(end_date);
            return Convert.ToDecimal(Scalar("SELECT IFNULL(SUM(order_money), 0) FROM " + MonthTables(begin, end) +
                " WHERE user_id = @p0 AND order_type = @p1 AND status = '是' AND date_time BETWEEN @p2 AND @p3",
                user_id, (int)SSC.Entity.System.OrderTypeEnum.bet_settle, begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// <summary>
        /// One page (from 1) of the member's money orders from begin to end in the month table
        /// table_name, newest first; no rows when that month has no table.
        /// </summary>
        public System.Data.DataTable GetOrderByUserIDAndPeriod(string user_id, string table_name, DateTime begin, DateTime end, int current_page, int page_size)
        {
            if (Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @p0", table_name) == null)
            {
                return new System.Data.DataTable();
            }
            return Query("SELECT * FROM " + table_name + " WHERE user_id = @p0 AND date_time BETWEEN @p1 AND @p2 ORDER BY date_time DESC, id DESC LIMIT @p3 OFFSET @p4",
                user_id, begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"), page_size, (current_page - 1) * page_size);
        }
    }
}
