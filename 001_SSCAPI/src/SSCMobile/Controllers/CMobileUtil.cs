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
    }
}
