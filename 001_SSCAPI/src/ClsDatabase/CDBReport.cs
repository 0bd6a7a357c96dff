using System;
using System.Data;
using mibelio.SLApi;

namespace ClsDatabase
{
    /// <summary>
    /// 报表
    /// </summary>
    public class CDBReport : CDBServer
    {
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
