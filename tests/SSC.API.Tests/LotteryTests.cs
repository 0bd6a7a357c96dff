/*
 * Places bets and reads lottery pages as a fresh member for each test, checking both what the
 * routes answer and what is stored in lottery_bet and users. Member gives a new member money and
 * an odds level through SQL, because no route sets them. Official wraps the official-mode body,
 * whose bet_content is itself a JSON string. Bet reads the member's newest bet row. Tests that bet
 * on a planned lottery call Api.WaitOpen first, so a bet is not refused for landing at an issue's
 * close.
 */
using System;
using System.Linq;
using mibelio.Plan;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSC.API.Tests
{
    public class LotteryTests
    {
        /// <summary>A new member holding money, with the odds step level_value.</summary>
        private static string Member(double money, out string userId, double level_value = 0)
        {
            string jwt = Api.NewMember(out userId);
            Api.Sql("UPDATE users SET user_money = @p0, level_value = @p1 WHERE user_id = @p2", money, level_value, userId);
            return jwt;
        }

        private static JObject Official(string jwt, int lottery_id, string rule, string content, int count, double unit)
        {
            // Every number is sent as a string, and the total is count × unit; for example, 1 bet
            // at 2 sends "2".
            string inner = JsonConvert.SerializeObject(new { rule_id = rule, bet_total_count = count.ToString(), unit_price = unit.ToString(), bet_content = content });
            return Api.Post("lottery/official-mode-bettng", new { lottery_id = lottery_id.ToString(), bet_count = count.ToString(), bet_total_money = (count * unit).ToString(), bet_content = inner }, jwt);
        }

        /// <summary>
        /// column is pasted into the SQL as is, so callers can join several columns with || and
        /// compare them as one string. The newest row is the one with the highest id.
        /// </summary>
        private static string Bet(string userId, string column)
        {
            return Convert.ToString(Api.Sql("SELECT " + column + " FROM lottery_bet WHERE user_id = @p0 ORDER BY id DESC LIMIT 1", userId));
        }

        [Fact]
        public void LotteryPageListsPanelsWithTheOddsOfTheMembersLevel()
        {
            string jwt = Member(0, out _, 0.01);
            var page = Api.Get("lottery/lottery?lottery_id=1", jwt)["result"];
            Assert.Equal("重庆时时彩", (string)page["lottery_name"]);
            // The page's default rule 12 is 后一直选 in SSC_11X5_Bet_Type.
            Assert.Equal("12", (string)page["default_value"]["rule_id"]);
            var bet = page["playred_panel"].First(p => (string)p["panel_name"] == "一星")["bet_type_list"][0];
            Assert.Equal("后一直选", (string)bet["bet_name"]);
            // At level 0.01, 后一直选 shows odds of 19.7, whereas a level-0 member's bet below records
            // 19.500.
            Assert.Equal(19.7, (double)bet["odds"]);
        }

        [Fact]
        public void HistoryMenuListsTheLotteriesAndTheDrawDays()
        {
            // The query parameter is spelled lotter_id, and the days are listed newest first:
            // today, then yesterday.
            var menu = Api.Get("lottery/history-lottery-menu?lotter_id=1", Member(0, out _))["result"];
            Assert.Equal("重庆时时彩", (string)menu["menu"][0]);
            Assert.Equal(new[] { DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") }, menu["time"].Select(t => (string)t));
        }

        [Fact]
        public void HistoryRecordLabelsTheDrawsOfEachClassAndFiltersByDay()
        {
            string jwt = Member(0, out _);
            // A null open_time lists the newest draws across days, while a yyyy-MM-dd day limits
            // the list to that day.
            Func<int, string, JToken> record = (id, day) => Api.Post("lottery/history-lottery-record", new { lottery_id = id.ToString(), count = 5, open_time = day }, jwt)["result"];
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
            var ssc = record(1, null);
            Assert.Equal(yesterday + "288", (string)ssc[0]["issue_number"]);
            Assert.Equal("万", (string)ssc[0]["digit_info"][0]["name"]);
            // Each digit label names its position, with 万 first, and gives a status such as 小单.
            Assert.Equal("小单", (string)ssc[0]["digit_info"][0]["status"]);
            Assert.Equal(new[] { yesterday + "287", yesterday + "286" }, record(1, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")).Select(r => (string)r["issue_number"]));
            // Lottery 5's newest draw is 07,02,10,04,08 (see the analysis test below), and those
            // numbers add up to 31.
            Assert.Equal(31, (int)record(5, null)[0]["sum"]);
            Assert.Equal(17, (int)record(10, null)[0]["sum"]);
            // For HK6, the seventh number is labelled 特码.
            Assert.Equal("特码", (string)record(12, null)[0]["digit_info"][6]["name"]);
            Assert.Equal(10, (int)record(14, null)[0]["sum"]);
            Assert.Equal(10, (int)record(19, null)[0]["sum"]);
            Assert.Equal(9, (int)record(20, null)[0]["sum"]);
        }

        [Fact]
        public void HistoryAnalysisListsTheNewestDrawsFirst()
        {
            var list = Api.Get("lottery/history-analysis?lottery_id=5&count=2", Member(0, out _))["result"];
            Assert.Equal(new[] { "07,02,10,04,08", "01,05,09,11,03" }, list.Select(r => (string)r["open_number"]));
        }

        [Fact]
        public void ScheduleOfAPlanLotteryOfHk6AndOfTheInstantLottery()
        {
            string userId;
            string jwt = Member(100, out userId);
            var plan = Api.Get("lottery/current-schedule-issue-number?lottery_id=1", jwt)["result"];
            Assert.Equal(new LotteryPlan(1).getNextExpectNumber(), (string)plan["expect_number"]);
            Assert.Equal(3, plan["awardNewList"].Count());
            Assert.Equal("2026141", (string)Api.Get("lottery/current-schedule-issue-number?lottery_id=12", jwt)["result"]["expect_number"]);
            // Before this member has bet on lottery 18, its code is all zeros.
            Assert.Equal("0,0,0,0,0", (string)Api.Get("lottery/current-schedule-issue-number?lottery_id=18", jwt)["result"]["code"]);
            // 秒秒彩 draws at the bet: its schedule shows the member's own bet
            Assert.Equal(200, (int)Official(jwt, 18, "1", "1,2,3,4,5", 1, 2)["status_code"]);
            var mmc = Api.Get("lottery/current-schedule-issue-number?lottery_id=18", jwt)["result"];
            // The instant lottery's period is the expect_number of the bet just placed; it is 14
            // characters long, and its code is five digits.
            Assert.Equal(Bet(userId, "expect_number"), (string)mmc["period"]);
            Assert.Equal(14, ((string)mmc["period"]).Length);
            Assert.Matches(@"^\d,\d,\d,\d,\d$", (string)mmc["code"]);
        }

        [Fact]
        public void OfficialSscBetIsRecordedAndFreezesItsMoney()
        {
            string userId;
            string jwt = Member(100, out userId);
            Api.WaitOpen(1);
            var result = Official(jwt, 1, "12", "5", 1, 2)["result"];
            // One bet at 2 moves 2 from available money into frozen money: 100 becomes 98, and
            // users.money_dongjie becomes 2.
            Assert.Equal(2m, (decimal)result["dongjie_money"]);
            Assert.Equal(98m, (decimal)result["money"]);
            // Rule 12 is stored as bet 14, 定位胆, with odds 19.500 at level 0, unit and total 2, and
            // the number in the last of five positions, ",,,,5".
            Assert.Equal("1|14|19.500-0|2|2|,,,,5", Bet(userId, "bet_record"));
            // The bet is stored unsettled (否), in official mode 1, for the next issue.
            Assert.Equal("定位胆|否|1|" + new LotteryPlan(1).getNextExpectNumber(), Bet(userId, "bet_content || '|' || status || '|' || bet_mode || '|' || expect_number"));
            Assert.Equal(2.0, Convert.ToDouble(Api.Sql("SELECT money_dongjie FROM users WHERE user_id = @p0", userId)));
        }

        [Fact]
        public void OfficialBetsAreRefusedTooSoonBeyondTheMoneyOrWithLetters()
        {
            string jwt = Member(10, out _);
            Api.WaitOpen(1);
            Assert.Equal(200, (int)Official(jwt, 1, "1", "1,2,3,4,5", 1, 2)["status_code"]);
            // A second bet placed right after the first is refused as too fast.
            Assert.Equal("您下注速度太快,请稍等下注,请返回", (string)Official(jwt, 1, "1", "1,2,3,4,5", 1, 2)["error"]["error_message"]);
            // Six bets at 2 make 12, more than the 10 held. A new member is used so that the speed
            // rule does not answer first.
            Assert.Equal("您的可用余额不足,请充值后再投注!", (string)Official(Member(10, out _), 1, "1", "1,2,3,4,5", 6, 2)["error"]["error_message"]);
            // A letter among the numbers is refused even though count and total are valid.
            Assert.Equal("下注号码不正确！", (string)Official(Member(10, out _), 1, "1", "1,2,a,4,5", 1, 2)["error"]["error_message"]);
        }

        [Fact]
        public void Hk6BetIsAccepted()
        {
            string userId;
            string jwt = Member(100, out userId);
            // HK6 needs no wait because its seeded issue stays open for weeks. Two numbers at 10
            // each take 20 from 100, leaving 80, and the bet is recorded with odds 47.000 for
            // issue 2026141 as 特码.
            var result = Api.Post("lottery/official-mode-bettng", new { lottery_id = "12", bet_type_id = "1", bet_count = "2", bet_total_money = "20", bet_content = "01,49" }, jwt)["result"];
            Assert.Equal(80m, (decimal)result["money"]);
            Assert.Equal("12|1|47.000-0|10|20|01,49 2026141 特码", Bet(userId, "bet_record || ' ' || expect_number || ' ' || bet_content"));
        }

        [Fact]
        public void PceggBetIsAccepted()
        {
            string userId;
            string jwt = Member(100, out userId);
            Api.WaitOpen(19);
            // PC蛋蛋 records two sums at 5 each, freezing 10, with odds 9.800, as 和值.
            var result = Api.Post("lottery/official-mode-bettng", new { lottery_id = "19", bet_count = "2", bet_total_money = "10", bet_content = "13,14" }, jwt)["result"];
            Assert.Equal(10m, (decimal)result["dongjie_money"]);
            Assert.Equal("19|1|9.800-0|5|10|13,14 和值", Bet(userId, "bet_record || ' ' || bet_content"));
        }

        [Fact]
        public void CreditBetRecordsEachItemWithItsOddsAndChecksTheIssue()
        {
            string userId;
            string jwt = Member(100, out userId);
            Api.WaitOpen(1);
            string issue = (string)Api.Get("lottery/current-schedule-issue-number?lottery_id=1", jwt)["result"]["expect_number"];
            // Credit mode sends each item with its own odds and amount: game 14 with 2, and game
            // 80 (牛牛) with 3. So 100 − 5 leaves 95 available.
            var bets = new[] { new { game = "14", contents = "5", odds = 19.5, amount = 2.0, betCount = 1 }, new { game = "80", contents = "牛5", odds = 10.0, amount = 3.0, betCount = 1 } };
            var result = Api.Post("lottery/credit-mode-bettng", new { lottery_name = "CQSSC", issue_number = issue, bets }, jwt)["result"];
            Assert.Equal(2, result["ids"].Count());
            Assert.Equal(new[] { 19.5, 10.0 }, result["odds"].Select(o => (double)o));
            Assert.Equal(95m, (decimal)result["available_money"]);
            // The newest row is the 牛牛 item, with remark 牛牛:牛5 and bet mode 2, whereas official
            // bets above store mode 1.
            Assert.Equal("1|80|10.000-0|3|3|牛5 牛牛:牛5 2", Bet(userId, "bet_record || ' ' || bet_record_bz || ' ' || bet_mode"));
            // An issue number other than the current one is refused.
            var wrong = Api.Post("lottery/credit-mode-bettng", new { lottery_name = "CQSSC", issue_number = issue + "9", bets }, jwt);
            Assert.Equal("投注失败,期号错误,请返回等待下一期,104!", (string)wrong["error"]["error_message"]);
        }

        [Fact]
        public void LotteryRatesAreAdjustedByTheMembersLevel()
        {
            var rates = Api.Get("lottery/lottery-rates?lottery_id=1", Member(0, out _, 0.01))["result"];
            Assert.Equal("19.7", (string)rates.First(r => (string)r["betid"] == "12")["odds"]);
            // 牛牛 shows 10.1 at level 0.01, against the 10.0 a level-0 member bets with above.
            Assert.Contains("牛牛:10.1", (string)rates.First(r => (string)r["betid"] == "80")["extralodds"]);
            // A 快乐8 lottery, which has no odds set, is not taken for PC蛋蛋.
            Api.Sql("INSERT INTO lottery_type (lottery_id, lottery_name, lottery_code, template, is_open) VALUES (99, '北京快乐8', 'BJKL8', 'KL8', '否')");
            try
            {
                Assert.Empty(Api.Get("lottery/lottery-rates?lottery_id=99", Member(0, out _))["result"]);
            }
            finally
            {
                Api.Sql("DELETE FROM lottery_type WHERE lottery_id = 99");
            }
        }
    }
}
