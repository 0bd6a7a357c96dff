using System;
using ClsDatabase;

namespace SSCMobile.Controllers
{
    /// <summary>
    /// 手机端共用方法
    /// </summary>
    public class CMobileUtil
    {
        /// <summary>
        /// 彩种名称
        /// </summary>
        public static string GetLotteryName(int lottery_id)
        {
            return Convert.ToString(new CDBServer().Scalar("SELECT lottery_name FROM lottery_type WHERE lottery_id = @p0", lottery_id));
        }

        /// <summary>
        /// 玩法名称: the name of a play (bet_id) of a lottery class and pan in lottery_setting.
        /// </summary>
        public static string GetHomeRuleName(int lottery_class, string lottery_pan, int rule_id)
        {
            return Convert.ToString(new CDBServer().Scalar("SELECT bet_name FROM lottery_setting WHERE lottery_class = @p0 AND lottery_pan = @p1 AND bet_id = @p2", lottery_class, lottery_pan, rule_id));
        }
    }
}
