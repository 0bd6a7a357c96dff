/*
 * Covers the order routes: the bet list and single-bet views, the filtered bet history, the latest
 * draws and cancelling a bet. Most tests seed bets with Bet, which writes a lottery_bet row on the
 * lottery's current issue and recomputes the member's frozen money, so cancels can be checked
 * against money_dongjie. OfficialBet and the HK6 test go through the real betting route instead.
 * RichMember gives each member a balance of 1000, so a cancel fee shows up as a drop in
 * user_money. Settled and cancelled states are made by setting status to 是, with or without an
 * open number.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSC.API.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Places an official-mode bet as the betting engines write it: one lottery_bet row on the
        /// current issue (waiting out the last seconds of a closing issue) and the frozen money
        /// stored. record is "lottery_id|rule|bonus-0|unit|total|content"; plan-less lotteries
        /// (18) give their issue. Returns the order id.
        /// </summary>
        private static string Bet(string userId, string record, string name = "定位胆", string expect = null)
        {
            // f[0] is the lottery id, f[1] the rule stored as bet_id, and f[4] the total stored as
            // bet_money. The whole record string is kept as bet_record, so a record with only five
            // parts is still accepted.
            string[] f = record.Split('|');
            if (expect == null)
            {
                var plan = new mibelio.Plan.LotteryPlan(int.Parse(f[0]));
                var schedule = plan.getCurrentLotterySchedule();
                // When the current issue closes within ten seconds, the helper sleeps until one
                // second after its announce time, so the next issue number is one that takes bets.
                if (schedule.EndTime < DateTime.Now.AddSeconds(10))
                    Thread.Sleep(schedule.AnnounceTime.AddSeconds(1) - DateTime.Now);
                expect = plan.getNextExpectNumber();
            }
            // T plus the first 18 hex digits of a new GUID gives a 19-character order id.
            string orderId = "T" + Guid.NewGuid().ToString("N").Substring(0, 18);
            Api.Sql("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, bet_record, bet_mode, lottery_pan, status, date_time) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, 1, 'A', '否', @p8)",
                orderId, userId, int.Parse(f[0]), expect, int.Parse(f[1]), name, double.Parse(f[4]), record, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // money_dongjie is rewritten as the sum of all the member's unsettled (否) bets, this
            // one included; for example, two open bets of 4 leave 8.
            Api.Sql("UPDATE users SET money_dongjie = (SELECT SUM(bet_money) FROM lottery_bet WHERE user_id = @p0 AND status = '否') WHERE user_id = @p0", userId);
            return orderId;
        }

        /// <summary>
        /// Places an official 后一直选 bet on lottery 1 through official-mode-bettng once its current
        /// issue takes bets; returns the order id that bet-records shows for it.
        /// </summary>
        private static string OfficialBet(string jwt, string digit, int unit)
        {
            Api.WaitOpen(1);
            // The bet content is itself a JSON string: rule 12, one bet, a unit price equal to the
            // total, and the chosen digit.
            string inner = Newtonsoft.Json.JsonConvert.SerializeObject(new { rule_id = "12", bet_total_count = "1", unit_price = unit.ToString(), bet_content = digit });
            var answer = Api.Post("lottery/official-mode-bettng", new { lottery_id = "1", bet_count = "1", bet_total_money = unit.ToString(), bet_content = inner }, jwt);
            Assert.Equal(200, (int)answer["status_code"]);
            // bet-records lists newest first, so the first row of page 1 is the bet just placed.
            return (string)Api.Get("order/bet-records?current_page=1", jwt)["result"]["betlist"][0]["order_id"];
        }

        private static string RichMember(out string userId)
        {
            string jwt = Api.NewMember(out userId);
            // A balance of 1000 lets the cancel tests see any fee as a drop below 1000.
            Api.Sql("UPDATE users SET user_money = 1000 WHERE user_id = @p0", userId);
            return jwt;
        }

        private static object User(string column, string userId)
        {
            // Reads one users column for the member, such as money_dongjie, user_money or chedan.
            return Api.Sql("SELECT " + column + " FROM users WHERE user_id = @p0", userId);
        }

        [Fact]
        public void BetRecordsPagesFiveAtATimeNewestFirst()
        {
            string userId;
            string jwt = RichMember(out userId);
            // first is placed before the other five, so with newest first it is the only row on
            // page 2: 6 rows at 5 a page give totalPage 2.
            string first = Bet(userId, "1|12|19.400-0|2|4|1 2");
            for (int i = 0; i < 5; i++)
                Bet(userId, "1|12|19.400-0|2|4|1 2");
            var page1 = Api.Get("order/bet-records?current_page=1", jwt)["result"];
            Assert.Equal(5, page1["betlist"].Count());
            Assert.Equal(6, (int)page1["totalCount"]);
            Assert.Equal(2, (int)page1["totalPage"]);
            var page2 = Api.Get("order/bet-records?current_page=2", jwt)["result"];
            Assert.Equal(first, (string)page2["betlist"].Single()["order_id"]);
        }

        [Fact]
        public void BetRecordShowsTheMembersOrderWithRuleNameCountAndMaskedNumbers()
        {
            // Adds the rule-12 setting for lottery class 1, pan A, only when it is missing, then
            // reads whatever name is stored, so the check holds either way.
            Api.Sql("INSERT INTO lottery_setting (lottery_class, lottery_pan, bet_id, bet_name, begin_bonus) SELECT 1, 'A', 12, '定位胆', 19.4 " +
                "WHERE NOT EXISTS (SELECT 1 FROM lottery_setting WHERE lottery_class = 1 AND lottery_pan = 'A' AND bet_id = 12)");
            string ruleName = (string)Api.Sql("SELECT bet_name FROM lottery_setting WHERE lottery_class = 1 AND lottery_pan = 'A' AND bet_id = 12");
            string userId, otherId;
            string jwt = RichMember(out userId);
            // The content 0 1 2 3 4 5 6 7 8 9-0 1 holds 10 + 2 = 12 numbers, matching bet_count 12
            // and the total 24 over unit 2. The shown 9.700 is half of the 19.400 bonus, and the
            // numbers come back with spaces dropped and cut off with three dots.
            string orderId = Bet(userId, "1|12|19.400-0|2|24|0 1 2 3 4 5 6 7 8 9-0 1");
            var record = Api.Get("order/bet-record?order_id=" + orderId, jwt)["result"]["betlist"].Single();
            Assert.Equal(ruleName, (string)record["rule_name"]);
            Assert.Equal("待开奖", (string)record["order_status"]);
            Assert.Equal(2m, (decimal)record["bet_unit_price"]);
            Assert.Equal("12", (string)record["bet_count"]);
            Assert.Equal("9.700", (string)record["unit_payment_price"]);
            Assert.Equal("0123456789...", (string)record["bet_number"]);
            Assert.Equal("R", (string)record["bet_mode_name"]);
            // A record of five parts, with no content field, must still be readable through
            // bet-record.
            string fiveParts = Bet(userId, "1|12|19.400-0|2|4");
            Assert.Equal(200, (int)Api.Get("order/bet-record?order_id=" + fiveParts, jwt)["status_code"]);
            string other = Api.NewMember(out otherId);
            // Another member asking for this order gets an empty list rather than the row.
            Assert.Empty(Api.Get("order/bet-record?order_id=" + orderId, other)["result"]["betlist"]);
        }

        [Fact]
        public void UserBetRecordListsStatusAndReturnPointAndRefusesOldEndDates()
        {
            string userId;
            string jwt = RichMember(out userId);
            string open = Bet(userId, "1|12|19.400-0|2|4|1 2");
            string settled = Bet(userId, "1|12|19.400-0|2|4|3 4");
            string cancelled = Bet(userId, "1|12|19.400-0|2|4|5 6");
            // settled gets an open number; cancelled gets status 是 with none, the form that lists
            // as 已撤单.
            Api.Sql("UPDATE lottery_bet SET status = '是', open_number = '1,2,3,4,5' WHERE order_id = @p0", settled);
            Api.Sql("UPDATE lottery_bet SET status = '是' WHERE order_id = @p0", cancelled);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            var result = Api.Post("order/user-bet-record", new { begin_date = today, end_date = today }, jwt)["result"];
            Assert.Equal(1, (int)result["totalPage"]);
            var rows = result["svrLogs"];
            // Rows come newest first, so the cancelled bet placed last leads and the open bet
            // placed first is third. Its return_point pairs the 19.40 bonus with 9.70, half of it.
            Assert.Equal(new[] { "已撤单", "已结算", "未结算" }, rows.Select(r => (string)r["order_status"]).ToArray());
            Assert.Equal(open, (string)rows[2]["order_id"]);
            Assert.Equal("19.40/9.70", (string)rows[2]["return_point"]);
            // Filtering by 未结算 keeps only the bet still waiting for a draw.
            var unsettled = Api.Post("order/user-bet-record", new { begin_date = today, end_date = today, order_status = "未结算" }, jwt)["result"]["svrLogs"];
            Assert.Equal(open, (string)unsettled.Single()["order_id"]);
            // An end date 100 days back is refused with 400 and error_id 3, even without a begin
            // date.
            var old = Api.Post("order/user-bet-record", new { end_date = DateTime.Now.AddDays(-100).ToString("yyyy-MM-dd") }, jwt);
            Assert.Equal(400, (int)old["status_code"]);
            Assert.Equal(3, (int)old["error"]["error_id"]);
        }

        [Fact]
        public void LastOpenNumberGivesPlanDrawsAndTheMembersInstantDraws()
        {
            string userId;
            string jwt = RichMember(out userId);
            var draws = (JArray)Api.Get("order/last-open-number?lottery_id=1", jwt)["result"];
            // Lottery 1 gives at most five draws from lottery_info, the latest first by open_time
            // and then id.
            Assert.Equal(Math.Min(5, Convert.ToInt32(Api.Sql("SELECT COUNT(*) FROM lottery_info WHERE lottery_type = 1"))), draws.Count);
            Assert.Equal(Api.Sql("SELECT expect_number FROM lottery_info WHERE lottery_type = 1 ORDER BY open_time DESC, id DESC LIMIT 1"), (string)draws[0]["expect_number"]);
            // Lottery 18 has no plan, so the issue is given. Once the bet is settled with a draw,
            // last-open-number for 18 returns that bet's issue and numbers as the member's one
            // draw.
            string orderId = Bet(userId, "18|12|19.400-0|2|4|1 2", expect: "MMC0001");
            Api.Sql("UPDATE lottery_bet SET status = '是', open_number = '3,1,4,1,5' WHERE order_id = @p0", orderId);
            var mine = Api.Get("order/last-open-number?lottery_id=18", jwt)["result"].Single();
            Assert.Equal("MMC0001", (string)mine["expect_number"]);
            Assert.Equal("3,1,4,1,5", (string)mine["open_number"]);
        }

        [Fact]
        public void CancelOrderSettlesTheBetWithoutDrawAndReleasesItsFrozenMoney()
        {
            string userId;
            string jwt = RichMember(out userId);
            string kept = Bet(userId, "1|12|19.400-0|2|4|1 2");
            string orderId = OfficialBet(jwt, "5", 100);
            // Frozen money is the seeded 4 plus the official 100 bet.
            Assert.Equal(104.0, Convert.ToDouble(User("money_dongjie", userId)));
            var answer = Api.Get("order/cancel-order?order_id=" + orderId, jwt);
            Assert.Equal(200, (int)answer["status_code"]);
            Assert.Equal("撤单成功,本次撤单是免费的!", (string)answer["result"]);
            // A cancelled bet is stored as settled (是) with an empty open_number. Only the 100 is
            // released, leaving the kept 4 frozen, and the free cancel leaves the 1000 balance
            // untouched.
            Assert.Equal("是", Api.Sql("SELECT status FROM lottery_bet WHERE order_id = @p0", orderId));
            Assert.Equal("", Api.Sql("SELECT open_number FROM lottery_bet WHERE order_id = @p0", orderId));
            Assert.Equal(4.0, Convert.ToDouble(User("money_dongjie", userId)));
            Assert.Equal(1000.0, Convert.ToDouble(User("user_money", userId)));
            // The cancel is also written into the member's chedan column, which ends in |2
            // afterwards.
            Assert.EndsWith("|2", (string)User("chedan", userId));
        }

        [Fact]
        public void CancelOrderCancelsAnHK6BetWhileItsListedDrawIsOpen()
        {
            string userId;
            string jwt = RichMember(out userId);
            // Lottery 12 is the HK6 lottery; a two-number bet of 20 goes through the real route,
            // and its cancel must release all frozen money down to 0.
            var bet = Api.Post("lottery/official-mode-bettng", new { lottery_id = "12", bet_type_id = "1", bet_count = "2", bet_total_money = "20", bet_content = "07,33" }, jwt);
            Assert.Equal(200, (int)bet["status_code"]);
            string orderId = (string)Api.Get("order/bet-records?current_page=1", jwt)["result"]["betlist"][0]["order_id"];
            Assert.Equal(200, (int)Api.Get("order/cancel-order?order_id=" + orderId, jwt)["status_code"]);
            Assert.Equal(0.0, Convert.ToDouble(User("money_dongjie", userId)));
        }

        [Fact]
        public void CancelsAreFreeWhileFreeCancelsRemainThenCostTheFee()
        {
            string userId;
            string jwt = RichMember(out userId);
            // Four bets of 100 each with unit 50; the first three cancels are free and leave the
            // 1000 balance as it was.
            var orders = Enumerable.Range(0, 4).Select(i => Bet(userId, "1|12|19.400-0|50|100|1 2")).ToArray();
            for (int i = 0; i < 3; i++)
                Assert.Equal("撤单成功,本次撤单是免费的!", (string)Api.Get("order/cancel-order?order_id=" + orders[i], jwt)["result"]);
            Assert.Equal(1000.0, Convert.ToDouble(User("user_money", userId)));
            // The fourth cancel costs 1, and the balance drops to 999. All four bets are now
            // released, so frozen money is 0. A type-5 order of -1, tied to the bet through
            // other_order_id, records 999 as the balance after it.
            var paid = Api.Get("order/cancel-order?order_id=" + orders[3], jwt);
            Assert.Equal("撤单成功,本次撤单收取手续费:1元,请查看资金明细表!", (string)paid["result"]);
            Assert.Equal(999.0, Convert.ToDouble(User("user_money", userId)));
            Assert.Equal(0.0, Convert.ToDouble(User("money_dongjie", userId)));
            // The fee order lands in this month's money_order table, named from the current year
            // and month.
            string table = "money_order_" + DateTime.Now.ToString("yyyyMM");
            Assert.Equal(-1.0, Convert.ToDouble(Api.Sql("SELECT order_money FROM " + table + " WHERE order_type = 5 AND user_id = @p0 AND other_order_id = @p1", userId, orders[3])));
            Assert.Equal(999.0, Convert.ToDouble(Api.Sql("SELECT user_money FROM " + table + " WHERE other_order_id = @p0", orders[3])));
        }

        [Fact]
        public void CancelOrderRefusesUnknownOthersSettledCancelledAndDisabled()
        {
            string userId, otherId;
            string jwt = RichMember(out userId);
            string other = Api.NewMember(out otherId);
            string open = Bet(userId, "1|12|19.400-0|2|4|1 2");
            string settled = Bet(userId, "1|12|19.400-0|2|4|1 2");
            Api.Sql("UPDATE lottery_bet SET status = '是', open_number = '1,2,3,4,5' WHERE order_id = @p0", settled);
            // Each refused cancel must answer 400; the helper returns the message so each case can
            // be matched.
            Func<string, string, string> cancel = (id, token) =>
            {
                var answer = Api.Get("order/cancel-order?order_id=" + id, token);
                Assert.Equal(400, (int)answer["status_code"]);
                return (string)answer["error"]["message"];
            };
            Assert.Equal("撤单失败,订单不存在, 请检查!", cancel("NOSUCHORDER", jwt));
            // The other member's token is used on the first member's open bet.
            Assert.Equal("撤单失败,此订单不是您的, 请检查!", cancel(open, other));
            Assert.Equal("撤单失败,此订单已经结算或者已经撤单, 请检查!", cancel(settled, jwt));
            // The open bet cancels once; a second cancel of it is refused like a settled one.
            Assert.Equal(200, (int)Api.Get("order/cancel-order?order_id=" + open, jwt)["status_code"]);
            Assert.Equal("撤单失败,此订单已经结算或者已经撤单, 请检查!", cancel(open, jwt));
            // The refused attempt leaves the other member's chedan value empty.
            Assert.Equal("", (string)User("chedan", otherId));
            // The chedan system_config value is saved here and put back in finally, since other
            // tests cancel against the same setting.
            string setting = (string)Api.Sql("SELECT value FROM system_config WHERE name = 'chedan'");
            try
            {
                // With this value cancelling is turned off: even a fresh open bet of the member is
                // refused.
                Api.Sql("UPDATE system_config SET value = '3|0.01|否' WHERE name = 'chedan'");
                Assert.Equal("系统暂时不能撤单,请返回!", cancel(Bet(userId, "1|12|19.400-0|2|4|1 2"), jwt));
            }
            finally
            {
                Api.Sql("UPDATE system_config SET value = @p0 WHERE name = 'chedan'", setting);
            }
        }
    }
}
