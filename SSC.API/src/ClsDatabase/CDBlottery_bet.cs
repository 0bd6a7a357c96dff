using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 注单 (table lottery_bet in a server_zone's bet database). status 否 = not settled; a
    /// settled bet (是) with no open_number was cancelled.
    /// </summary>
    public class CDBlottery_bet : CDBServer
    {
        public CDBlottery_bet(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The money of the member's unsettled bets.
        /// </summary>
        public double GetUnsettledMoney(string user_id)
        {
            return System.Convert.ToDouble(Scalar("SELECT IFNULL(SUM(bet_money), 0) FROM lottery_bet WHERE user_id = @p0 AND status = '否'", user_id));
        }

        /// <summary>
        /// The member's latest five bets on one lottery, newest first.
        /// </summary>
        public DataTable loadUserLotteryBet(string user_id, string lottery_id, string lottery_pan)
        {
            return Query("SELECT * FROM lottery_bet WHERE user_id = @p0 AND lottery_type = @p1 AND lottery_pan = @p2 ORDER BY id DESC LIMIT 5", user_id, lottery_id, lottery_pan);
        }

        /// <summary>
        /// The money of the member's bets since begin, cancelled bets left out.
        /// </summary>
        public double GetBetMoney(string user_id, string begin)
        {
            return System.Convert.ToDouble(Scalar("SELECT IFNULL(SUM(bet_money), 0) FROM lottery_bet WHERE user_id = @p0 AND date_time >= @p1 AND NOT (status = '是' AND open_number = '')", user_id, begin));
        }

        /// <summary>
        /// 按注单号查询: the member's bet with this order id (no row when it is another's).
        /// </summary>
        public DataTable GetBetRecordByID(string user_id, string order_id)
        {
            return Query("SELECT * FROM lottery_bet WHERE user_id = @p0 AND order_id = @p1", user_id, order_id);
        }

        /// <summary>
        /// 分页查询: the member's bets numbered begin to end (from 1), newest first.
        /// </summary>
        public DataTable GetBetRecord(string user_id, int begin, int end)
        {
            return Query("SELECT * FROM lottery_bet WHERE user_id = @p0 ORDER BY id DESC LIMIT @p1 OFFSET @p2", user_id, end - begin + 1, begin - 1);
        }

        /// <summary>
        /// The number of the member's bets.
        /// </summary>
        public int GetTotalRecordCount(string user_id)
        {
            return System.Convert.ToInt32(Scalar("SELECT COUNT(*) FROM lottery_bet WHERE user_id = @p0", user_id));
        }

        /// <summary>
        /// 个人游戏记录: one page (newest first) of the member's bets of one pan placed from bdate to
        /// edate; lottery_id (empty: every lottery) and order_status (empty: all; 未结算 unsettled,
        /// 已结算 settled with a draw, 已撤单 cancelled) narrow it; total_count counts all its rows.
        /// </summary>
        public DataTable loadUserLotteryBet(string user_id, System.DateTime bdate, System.DateTime edate, int page_size, int current_page, string lottery_id, string lottery_pan, string order_status, out int total_count)
        {
            string sql = "SELECT * FROM lottery_bet WHERE user_id = @p0 AND lottery_pan = @p1 AND date_time >= @p2 AND date_time <= @p3";
            if (!string.IsNullOrWhiteSpace(lottery_id))
            {
                sql += " AND lottery_type = @p4";
            }
            switch (order_status)
            {
                case "未结算":
                    sql += " AND status = '否'";
                    break;
                case "已结算":
                    sql += " AND status = '是' AND open_number <> ''";
                    break;
                case "已撤单":
                    sql += " AND status = '是' AND open_number = ''";
                    break;
            }
            object[] args = { user_id, lottery_pan, bdate.ToString("yyyy-MM-dd HH:mm:ss"), edate.ToString("yyyy-MM-dd HH:mm:ss"),
                lottery_id, page_size, (current_page - 1) * page_size };
            total_count = System.Convert.ToInt32(Scalar("SELECT COUNT(*) FROM (" + sql + ")", args));
            sql += " ORDER BY id DESC LIMIT @p5 OFFSET @p6";
            return Query(sql, args);
        }

        /// <summary>
        /// The bet with this order id, whoever placed it.
        /// </summary>
        public DataView GetOrderByorderid(string order_id)
        {
            return Query("SELECT * FROM lottery_bet WHERE order_id = @p0", order_id).DefaultView;
        }

        /// <summary>
        /// 撤单: settles the bet without a draw (status 是, empty open_number), so
        /// its money is no longer frozen; bet_record_bz takes the note of the cancel.
        /// </summary>
        public void updateStatus(string bet_record_bz, string order_id)
        {
            Execute("UPDATE lottery_bet SET status = '是', open_number = '', bet_record_bz = @p0 WHERE order_id = @p1", bet_record_bz, order_id);
        }

        /// <summary>
        /// 新增注单 (unsettled, status 否).
        /// </summary>
        public void AddBet(string order_id, string user_id, int lottery_type, string expect_number, int bet_id, string bet_content, double bet_money,
            string bet_record, string bet_record_bz, int bet_mode, double odds, string lottery_pan, string open_number)
        {
            Execute("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, bet_record, bet_record_bz, bet_mode, odds, lottery_pan, status, open_number, date_time) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, '否', @p12, datetime('now','localtime'))",
                order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, bet_record, bet_record_bz, bet_mode, odds, lottery_pan, open_number);
        }

        /// <summary>
        /// 最新中奖注单: the latest count settled bets that won at least minReward, newest first.
        /// </summary>
        public DataTable GetTopBetWinner(int count, int minReward)
        {
            return Query("SELECT * FROM lottery_bet WHERE status = '是' AND open_number <> '' AND reward >= @p1 AND reward > 0 ORDER BY date_time DESC, id DESC LIMIT @p0", count, minReward);
        }
    }
}
