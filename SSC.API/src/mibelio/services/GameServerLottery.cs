/*
 * Places a credit bet of several items. Every item is checked before any is written: its game must
 * parse to a bet_id that has a play row for this lottery class and pan, its amount and betCount
 * must be positive, and its contents must be non-empty and must not contain '|'. CheckBet then
 * runs once on the sum of all items. After that, one bet is written per item, and the order ids
 * and odds are returned in item order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ClsDatabase;
using mibelio.Services.db.Model;

namespace mibelio.services
{
    /// <summary>
    /// 信用盘下注服务: one bet (bet_mode 2) an item, at the member's odds of the item's play (or,
    /// for plays with items such as 牛牛, of the item named by contents); bet_record_bz names the
    /// play and the contents.
    /// </summary>
    public class GameServerLottery : serverLottery
    {
        public ResultObj bet(Game_bet bet)
        {
            if (bet.bets == null || bet.bets.Count == 0)
            {
                return new ResultObj(false, null, "下注内容不完整!");
            }
            // Items are gathered here first, so that one bad item later in the list refuses the
            // whole bet and nothing is written.
            var rows = new List<(int bet_id, string bet_name, Game_bets item, double odds)>();
            foreach (Game_bets item in bet.bets)
            {
                int bet_id;
                DataView dv = int.TryParse(item.game, out bet_id) ? new CDBlottery_setting().GetByBet_id(bet_id, lottery_class, user.lottery_pan) : null;
                if (dv == null || dv.Count == 0)
                {
                    return new ResultObj(false, null, "玩法不正确.");
                }
                if (item.betCount <= 0 || !(item.amount > 0) || string.IsNullOrWhiteSpace(item.contents) || item.contents.Contains("|"))
                {
                    return new ResultObj(false, null, "下注内容不正确!");
                }
                DataRow dr = dv[0].Row;
                // When the play has sub rows, the odds come from the sub row whose bet_name equals
                // contents. For example, contents 牛二 uses the 牛二 row's begin_bonus and
                // bonus_distance. Contents that match no sub row are refused.
                DataTable sub = new CDBlottery_setting_sub().GetAllByLottery_type(lottery_class, bet_id);
                if (sub.Rows.Count > 0)
                {
                    dr = sub.Select().FirstOrDefault(r => Convert.ToString(r["bet_name"]) == item.contents);
                    if (dr == null)
                    {
                        return new ResultObj(false, null, "玩法不正确.");
                    }
                }
                rows.Add((bet_id, Convert.ToString(dv[0]["bet_name"]), item, Bonus(dr)));
            }
            // The total is amount times betCount, summed: items (10, 2) and (5, 1) give 25, which
            // is checked against the available money. "-" only satisfies the content check,
            // because the contents were already validated above.
            string refused = CheckBet(bet.drawNumber, bet.bets.Sum(i => i.amount * i.betCount), "-");
            if (refused != null)
            {
                return new ResultObj(false, null, refused);
            }
            List<string> ids = new List<string>();
            List<double> odds = new List<double>();
            foreach (var row in rows)
            {
                double total = row.item.amount * row.item.betCount;
                string record = string.Format("{0}|{1}|{2}-0|{3}|{4}|{5}", lottery_id, row.bet_id, row.odds.ToString("f3"), row.item.amount, total, row.item.contents);
                ids.Add(AddBet(row.bet_id, row.bet_name, total, record, row.bet_name + ":" + row.item.contents, 2, row.odds));
                odds.Add(row.odds);
            }
            ResultObj r = Answer();
            // ids and odds line up one to one with bet.bets.
            r.ids = ids;
            r.odds = odds;
            return r;
        }
    }
}
