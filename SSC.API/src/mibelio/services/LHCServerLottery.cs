using System.Data;
using ClsDatabase;

namespace mibelio.services
{
    /// <summary>
    /// 六合彩下注服务
    /// </summary>
    public class LHCServerLottery : serverLottery
    {
        /// <summary>
        /// count bets of the play bet_id on content, money in all, at the member's odds; fandian
        /// (返点) goes into the bet record.
        /// </summary>
        public ResultObj bet(int bet_id, string expect, int count, double fandian, double money, string content)
        {
            DataView dv = new CDBlottery_setting().GetByBet_id(bet_id, lottery_class, user.lottery_pan);
            if (dv.Count == 0)
            {
                return new ResultObj(false, null, "玩法不正确.");
            }
            if (count <= 0)
            {
                return new ResultObj(false, null, "注数不正确!");
            }
            string refused = CheckBet(expect, money, content);
            if (refused != null)
            {
                return new ResultObj(false, null, refused);
            }
            double odds = Bonus(dv[0].Row);
            string record = string.Format("{0}|{1}|{2}-{3}|{4}|{5}|{6}", lottery_id, bet_id, odds.ToString("f3"), fandian, money / count, money, content);
            AddBet(bet_id, System.Convert.ToString(dv[0]["bet_name"]), money, record, "", 1, odds);
            return Answer();
        }
    }
}
