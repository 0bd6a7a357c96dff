using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 子玩法赔率 (table lottery_setting_sub)
    /// </summary>
    public class CDBlottery_setting_sub : CDBServer
    {
        /// <summary>
        /// The items of one play of a lottery class.
        /// </summary>
        public DataTable GetAllByLottery_type(int lottery_class, int bet_id)
        {
            return Query("SELECT * FROM lottery_setting_sub WHERE lottery_class = @p0 AND bet_id = @p1 ORDER BY id", lottery_class, bet_id);
        }
    }
}
