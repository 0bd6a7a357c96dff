/*
 * Places one Lucky28 bet. The items in content must be all sums or all 大/小/单/双. Their number must
 * equal count, and the play row is looked up by that play name among the bonus rows for the
 * member's pan. After the base CheckBet passes, a single bet record is written at the member's
 * odds, and the frozen money and balance are returned.
 */
using System;
using System.Data;
using System.Linq;
using ClsDatabase;
using mibelio.services;

namespace mibelio.Services.db
{
    /// <summary>
    /// PC蛋蛋 (幸运28) 下注服务: the content, items split by ',', is either sums 0–27 (play 和值)
    /// or 大/小/单/双 (play 大小单双), one bet an item.
    /// </summary>
    public class Lucky28ServerLottery : serverLottery
    {
        private static readonly string[] 大小单双 = { "大", "小", "单", "双" };

        public ResultObj bet(string expect, int count, double money, string content)
        {
            string[] items = content.Split(',');
            // The play name is chosen by checking every item: "3,15,27" gives 和值, "大,单" gives
            // 大小单双, and a mix such as "3,大" or an empty content gives null.
            string bet_name = items.All(i => int.TryParse(i, out int sum) && sum >= 0 && sum <= 27) ? "和值" : items.All(i => 大小单双.Contains(i)) ? "大小单双" : null;
            if (bet_name == null)
            {
                return new ResultObj(false, null, "下注号码不正确！");
            }
            if (count != items.Length)
            {
                return new ResultObj(false, null, "注数不正确!");
            }
            DataRow dr = new CDBlottery_setting().GetBonusByLottery_class(lottery_class, user.lottery_pan).Table.Select().FirstOrDefault(r => Convert.ToString(r["bet_name"]) == bet_name);
            if (dr == null)
            {
                return new ResultObj(false, null, "玩法不正确.");
            }
            // CheckBet has to run before AddBet, because it sets the issue that AddBet writes.
            string refused = CheckBet(expect, money, content);
            if (refused != null)
            {
                return new ResultObj(false, null, refused);
            }
            int bet_id = Convert.ToInt32(dr["bet_id"]);
            double odds = Bonus(dr);
            // The unit field is money divided by count, so money 30 over 3 items gives 10 for
            // each.
            string record = string.Format("{0}|{1}|{2}-0|{3}|{4}|{5}", lottery_id, bet_id, odds.ToString("f3"), money / count, money, content);
            AddBet(bet_id, bet_name, money, record, "", 1, odds);
            return Answer();
        }
    }
}
