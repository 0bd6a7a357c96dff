using System.Collections.Generic;
using System.Data;
using ClsDatabase;

namespace ssc.lottery
{
    /// <summary>
    /// 开奖信息
    /// </summary>
    public class LotteryInfo
    {
        /// <summary>
        /// 各彩种最新一期的开奖 (lotteries not drawn yet are not in the list).
        /// </summary>
        public List<SSC.Entity.Models.ViewModel.LotteryInfo> GetAllLotteryOpenInfo()
        {
            DataTable dt = new CDBServer().Query(@"SELECT i.*, t.lottery_name FROM lottery_info i JOIN lottery_type t ON t.lottery_id = i.lottery_type
                WHERE i.id = (SELECT id FROM lottery_info WHERE lottery_type = i.lottery_type ORDER BY open_time DESC, id DESC LIMIT 1)");
            return CDBHelper.ToLotteryInfo(dt);
        }
    }
}
