using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 玩法赔率 (table lottery_setting): a member's odds are begin_bonus + level_value / 0.005 ×
    /// bonus_distance.
    /// </summary>
    public class CDBlottery_setting : CDBServer
    {
        /// <summary>
        /// Every play of a lottery class and pan.
        /// </summary>
        public DataView GetBonusByLottery_class(int lottery_class, string lottery_pan)
        {
            return Query("SELECT * FROM lottery_setting WHERE lottery_class = @p0 AND lottery_pan = @p1 ORDER BY id", lottery_class, lottery_pan).DefaultView;
        }

        /// <summary>
        /// The items (lottery_setting_sub) of the play bet_id named bet_name, e.g. 牛牛 (80).
        /// </summary>
        public DataTable GetBonusByBetId(int bet_id, int lottery_class, string bet_name)
        {
            return Query("SELECT s.* FROM lottery_setting_sub s WHERE s.bet_id = @p0 AND s.lottery_class = @p1 AND EXISTS (SELECT 1 FROM lottery_setting p WHERE p.bet_id = @p0 AND p.lottery_class = @p1 AND p.bet_name = @p2) ORDER BY s.id", bet_id, lottery_class, bet_name);
        }

        /// <summary>
        /// One play of a lottery class and pan (no rows when the play is not there).
        /// </summary>
        public DataView GetByBet_id(int bet_id, int lottery_class, string lottery_pan)
        {
            return Query("SELECT * FROM lottery_setting WHERE bet_id = @p0 AND lottery_class = @p1 AND lottery_pan = @p2", bet_id, lottery_class, lottery_pan).DefaultView;
        }
    }
}
