using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using mibelio.SLApi;
using Newtonsoft.Json;

namespace ClsDatabase
{
    /// <summary>
    /// 报表: figures of members over a date range, computed from their done (是) money orders and
    /// their bets. By OrderTypeEnum: 充值 = 真实充值 and 虚拟充值; 提现 = 取现订单; 返点 = 代理返点,
    /// other members' 返点 = 下级返点; 彩金 = 人工增减; 分红 = 下级工资.
    /// </summary>
    public class CDBReport : CDBServer
    {
        private const string OrderSumsSql =
            "SELECT IFNULL(SUM(CASE WHEN order_type IN (4, 6) THEN order_money END), 0) AS chongzhi, " +
            "IFNULL(-SUM(CASE WHEN order_type = 1 THEN order_money END), 0) AS tixian, " +
            "IFNULL(SUM(CASE WHEN order_type = 10 THEN order_money END), 0) AS return_point, " +
            "IFNULL(SUM(CASE WHEN order_type = 3 THEN order_money END), 0) AS return_point_other, " +
            "IFNULL(SUM(CASE WHEN order_type = 7 THEN order_money END), 0) AS caijin, " +
            "IFNULL(SUM(CASE WHEN order_type = 8 THEN order_money END), 0) AS fenhong " +
            "FROM {0} WHERE status = '是' AND date_time BETWEEN @p0 AND @p1 AND user_id IN (SELECT value FROM json_each(@p2))";

        /// <summary>
        /// One row: the member's 充值 chongzhi, 提现 tixian, 投注 bet (cancelled bets left out), 返点
        /// return_point (代理返点 and 下级返点), 彩金 caijin and acount, the count of bets settled by a draw.
        /// </summary>
        public DataTable GetUserAnalysisById(string user_id, string begin_date, string end_date)
        {
            DateTime begin = Convert.ToDateTime(begin_date), end = Convert.ToDateTime(end_date);
            List<string> users = new List<string> { user_id };
            DataRow orders = OrderSums(users, begin, end);
            decimal[] bets = BetSums(users, begin, end);
            DataTable dt = Columns("chongzhi", "tixian", "bet", "return_point", "caijin", "acount");
            dt.Rows.Add(orders["chongzhi"], orders["tixian"], bets[0],
                Convert.ToDecimal(orders["return_point"]) + Convert.ToDecimal(orders["return_point_other"]), orders["caijin"], bets[1]);
            return dt;
        }

        /// <summary>
        /// One row: the figures of GetUserAnalysisById for the member and, in the *_tuandui columns,
        /// for their team (the members they referred, and those those referred, all levels down);
        /// return_point is 代理返点 and return_point_other 下级返点; fenhong_tuandui the team's 分红.
        /// </summary>
        public DataTable GetUserReportByID(string user_id, DateTime begin, DateTime end)
        {
            List<string> self = new List<string> { user_id };
            List<string> team = new List<string>();
            foreach (DataRow dr in Query("WITH RECURSIVE team(user_id, user_number) AS (" +
                "SELECT user_id, user_number FROM users WHERE user_id = @p0 " +
                "UNION SELECT u.user_id, u.user_number FROM users u JOIN team t ON u.invite_code = t.user_number) " +
                "SELECT user_id FROM team WHERE user_id <> @p0", user_id).Rows)
            {
                team.Add(Convert.ToString(dr["user_id"]));
            }
            DataRow orders = OrderSums(self, begin, end), teamOrders = OrderSums(team, begin, end);
            decimal[] bets = BetSums(self, begin, end), teamBets = BetSums(team, begin, end);
            DataTable dt = Columns("bet", "bet_tuandui", "return_point", "return_point_tuandui", "acount", "acount_tuandui",
                "return_point_other", "return_point_other_tuandui", "chongzhi", "chongzhi_tuandui", "tixian", "tixian_tuandui",
                "caijin", "caijin_tuandui", "fenhong_tuandui");
            dt.Rows.Add(bets[0], teamBets[0], orders["return_point"], teamOrders["return_point"], bets[1], teamBets[1],
                orders["return_point_other"], teamOrders["return_point_other"], orders["chongzhi"], teamOrders["chongzhi"],
                orders["tixian"], teamOrders["tixian"], orders["caijin"], teamOrders["caijin"], teamOrders["fenhong"]);
            return dt;
        }

        private static DataTable Columns(params string[] names)
        {
            DataTable dt = new DataTable();
            foreach (string name in names)
            {
                dt.Columns.Add(name, typeof(decimal));
            }
            return dt;
        }

        /// <summary>
        /// The money order sums of these members from begin to end.
        /// </summary>
        private DataRow OrderSums(List<string> users, DateTime begin, DateTime end)
        {
            return QueryRow(string.Format(OrderSumsSql, new CDBMoney_order().MonthTables(begin, end)),
                begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"), JsonConvert.SerializeObject(users));
        }

        /// <summary>
        /// The money of these members' bets from begin to end that were not cancelled, and the count
        /// of those settled by a draw, over the bet databases of every server_zone.
        /// </summary>
        private decimal[] BetSums(List<string> users, DateTime begin, DateTime end)
        {
            decimal[] sums = new decimal[2];
            foreach (string connection in new HashSet<string>(CUser_lottery_pan.GetAllConnectionString().Values.Cast<string>()))
            {
                DataRow dr = new CDBServer(connection).QueryRow("SELECT IFNULL(SUM(bet_money), 0) AS bet, COUNT(CASE WHEN status = '是' THEN 1 END) AS acount " +
                    "FROM lottery_bet WHERE date_time BETWEEN @p0 AND @p1 AND user_id IN (SELECT value FROM json_each(@p2)) " +
                    "AND NOT (status = '是' AND open_number = '')",
                    begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"), JsonConvert.SerializeObject(users));
                sums[0] += Convert.ToDecimal(dr["bet"]);
                sums[1] += Convert.ToDecimal(dr["acount"]);
            }
            return sums;
        }

        /// <summary>
        /// 推荐会员统计: the members this member referred (their invite_code is its user_number),
        /// newest first, with their completed deposits (chongzhi_times, chongzhi) and their bets
        /// but cancelled ones (bet) of the last days; date_time is when each registered.
        /// </summary>
        public DataTable AnalysisUserDepositSum(string user_id, int days)
        {
            DateTime now = GetServerCurrentTime();
            string begin = now.AddDays(-days).ToString("yyyy-MM-dd HH:mm:ss");
            string orders = new CDBMoney_order().MonthTables(now.AddDays(-days), now);
            DataTable dt = Query("SELECT r.user_id, r.register_time AS date_time, r.server_zone, COUNT(o.id) AS chongzhi_times, IFNULL(SUM(o.order_money), 0) AS chongzhi " +
                "FROM users me JOIN users r ON r.invite_code = me.user_number " +
                "LEFT JOIN " + orders + " o ON o.user_id = r.user_id AND o.order_type = @p1 AND o.status = '是' AND o.date_time >= @p2 " +
                "WHERE me.user_id = @p0 GROUP BY r.user_id, r.register_time, r.server_zone ORDER BY r.register_time DESC, r.user_id",
                user_id, (int)SSC.Entity.System.OrderTypeEnum.deposit, begin);
            dt.Columns.Add("bet", typeof(double));
            foreach (DataRow dr in dt.Rows)
            {
                string zone = Convert.ToString(dr["server_zone"]);
                dr["bet"] = new CDBlottery_bet(CUser_lottery_pan.GetConnectionString(zone)).GetBetMoney(Convert.ToString(dr["user_id"]), begin);
            }
            return dt;
        }
    }
}
