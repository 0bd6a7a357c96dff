/*
 * Exercises the three money report routes by seeding money orders and bets straight into the
 * database, then posting date ranges and checking the sums, counts and pages that come back. The
 * private helpers write rows the way the reports read them: orders go into a per-month table and
 * bets into lottery_bet. Each row gets a timestamp chosen by the test, so it falls inside or
 * outside the queried range. Each test makes a fresh member through Api.NewMember and seeds rows
 * only for that member.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSC.API.Tests
{
    public class MoneyTests
    {
        /// <summary>
        /// A done money order of the member at a time, in that month's table (made as CDBMoney_order makes it).
        /// </summary>
        private static void Order(string userId, int type, double money, DateTime at)
        {
            // The table name depends on the month of at, so orders in different months land in
            // different tables. The CREATE makes sure that month's table exists before the insert,
            // for example for yesterday's month.
            string table = ClsDatabase.CDBMoney_order.TableName(at);
            Api.Sql("CREATE TABLE IF NOT EXISTS " + table + " (id INTEGER PRIMARY KEY AUTOINCREMENT, order_id TEXT NOT NULL, order_type INTEGER NOT NULL, " +
                "user_id TEXT NOT NULL, order_money REAL NOT NULL, user_money REAL NOT NULL, money_from TEXT NOT NULL, order_bz TEXT NOT NULL, " +
                "other_order_id TEXT NOT NULL, status TEXT NOT NULL, is_xuxian TEXT NOT NULL, date_time TEXT NOT NULL)");
            // Every seeded order is stored with status 是, a zero user_money and a fresh id from
            // make_order_id; only the type, amount, member and time vary.
            Api.Sql("INSERT INTO " + table + " (order_id, order_type, user_id, order_money, user_money, money_from, order_bz, other_order_id, status, is_xuxian, date_time) " +
                "VALUES (@p0, @p1, @p2, @p3, 0, 'test', 'test', '', '是', '否', @p4)",
                new ssc.myadmin.money.orderClass().make_order_id(), type, userId, money, at.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// A bet of the member; settled with a draw (是, open number), unsettled (否) or cancelled (是, no open number).
        /// </summary>
        private static void Bet(string userId, double money, string status, string openNumber, DateTime at)
        {
            // Lottery type 1 and issue '1' are fixed; only the amount, status, open number and
            // time decide how the reports count the bet.
            Api.Sql("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_money, status, open_number, date_time) VALUES (@p0, @p1, 1, '1', @p2, @p3, @p4, @p5)",
                Guid.NewGuid().ToString("N"), userId, money, status, openNumber, at.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        [Fact]
        public void UserAnalysisSumsTheRangeAndWithoutDatesYesterday()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // day is a fixed past date for the ranged query; yesterday is noon of the day before
            // today, which the date-less query must pick up.
            DateTime day = new DateTime(2024, 3, 10, 12, 0, 0), yesterday = DateTime.Today.AddDays(-1).AddHours(12);
            Order(userId, 6, 100, day);   // 真实充值
            Order(userId, 4, 20, day);    // 虚拟充值
            Order(userId, 1, -30, day);   // 取现订单
            Order(userId, 10, 3, day);    // 代理返点
            Order(userId, 3, 2, day);     // 下级返点
            Order(userId, 7, 8, day);     // 人工增减
            // Same month table as day but one day later, so the one-day range must leave this 500
            // out.
            Order(userId, 6, 500, day.AddDays(1));
            Order(userId, 6, 40, yesterday);
            Bet(userId, 10, "是", "1,2,3,4,5", day);
            Bet(userId, 5, "否", "", day);
            Bet(userId, 50, "是", "", day);   // cancelled
            Bet(userId, 7, "是", "1,2,3,4,5", yesterday);

            var range = Api.Post("money/user-analysis", new { begin_date = "2024-03-10", end_date = "2024-03-10" }, jwt);
            Assert.Equal(200, (int)range["status_code"]);
            var r = range["result"];
            // A bare date comes back widened to the start of that day.
            Assert.Equal("2024-03-10 00:00:00", (string)r["begin_date"]);
            // Expected for 2024-03-10: chongzhi 100 + 20 = 120 (real and virtual recharge) and
            // tixian 30 from the -30 withdrawal. zongtouru is 10 + 5 = 15, with the cancelled 50
            // left out. fanshui is 3 + 2 = 5 from the two rebate types, and caijin is the manual
            // 8.
            Assert.Equal(new decimal[] { 120, 30, 15, 5, 8, 1 },
                new[] { "chongzhi", "tixian", "zongtouru", "fanshui", "caijin", "count" }.Select(k => (decimal)r[k]));

            // An empty body falls back to the whole of yesterday, which here holds only the 40
            // recharge and the settled 7 bet.
            var none = Api.Post("money/user-analysis", new { }, jwt)["result"];
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"), (string)none["begin_date"]);
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"), (string)none["end_date"]);
            Assert.Equal(new decimal[] { 40, 7, 1 }, new[] { "chongzhi", "zongtouru", "count" }.Select(k => (decimal)none[k]));
        }

        [Fact]
        public void UserProfitLossGivesTheMemberAndTeamSumsAndReferredCounts()
        {
            string agent;
            string jwt = Api.NewMember(out agent);
            string number = Convert.ToString(Api.Sql("SELECT user_number FROM users WHERE user_id = @p0", agent));
            // b registers with the agent's number, c with b's number and d with the agent's
            // number, so the agent has two direct referrals and c sits one level further down.
            string b = "b" + agent, c = "c" + agent, d = "d" + agent;
            Register(b, number);
            Register(c, Convert.ToString(Api.Sql("SELECT user_number FROM users WHERE user_id = @p0", b)));
            Register(d, number);
            // Moving d's registration before begin_date keeps d as a referral but not as a new
            // member in the range.
            Api.Sql("UPDATE users SET register_time = '2024-01-01 10:00:00' WHERE user_id = @p0", d);
            DateTime day = new DateTime(2024, 3, 12, 9, 0, 0);
            Order(agent, 6, 100, day);
            Order(b, 4, 50, day);
            Order(c, 1, -20, day);
            Order(b, 8, 5, day);     // 下级工资
            Order(c, 3, 4, day);     // 下级返点
            Bet(agent, 7, "是", "1", day);
            Bet(b, 30, "是", "1", day);
            Bet(c, 10, "否", "", day);

            var body = Api.Post("money/user-profit-loss", new { begin_date = "2024-03-01", end_date = DateTime.Today.ToString("yyyy-MM-dd") }, jwt);
            Assert.Equal(200, (int)body["status_code"]);
            var row = body["result"]["row"];
            // The agent's own sums are the 100 recharge and the 7 bet alone. Team sums cover b and
            // c without the agent: 50 recharge, 20 withdrawal, 30 + 10 = 40 in bets, the 4 rebate,
            // and the 5 wage order as fenhong_tuandui.
            Assert.Equal(new decimal[] { 100, 50, 0, 20, 7, 40, 1, 1, 0, 4, 5 },
                new[] { "chongzhi", "chongzhi_tuandui", "tixian", "tixian_tuandui", "bet", "bet_tuandui", "acount", "acount_tuandui",
                    "return_point_other", "return_point_other_tuandui", "fenhong_tuandui" }.Select(k => (decimal)row[k]));
            // user_cnt 2 matches b and d, and new_user_count 1 is b alone once d's registration
            // was moved to January.
            Assert.Equal("2", (string)row["user_cnt"]);
            Assert.Equal("1", (string)row["new_user_count"]);
            Assert.Equal("1", (string)row["cnt"]);
        }

        private static void Register(string userId, string inviteCode)
        {
            var created = Api.Post("account/create-account", new { user_id = userId, password = "abc12345", password_confirm = "abc12345", mobile = "13812345678", invite_code = inviteCode });
            Assert.Equal(200, (int)created["status_code"]);
        }

        [Fact]
        public void UserBalancePagesTheEndMonthAndCutsACrossMonthRange()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            // Sixteen adjustments of 1 to 16 alternate between April 1 (even i) and April 2 (odd
            // i), a minute apart. The 100 on March 31 and the 200 on April 3 sit just outside what
            // the paged range keeps.
            for (int i = 0; i < 16; i++)
                Order(userId, 7, i + 1, new DateTime(2024, 4, 1 + i % 2, 10, i, 0));
            Order(userId, 7, 100, new DateTime(2024, 3, 31, 10, 0, 0));
            Order(userId, 7, 200, new DateTime(2024, 4, 3, 10, 0, 0));

            // The range crosses from March into April. The result reports date as April 1, the end
            // month, and pages only that month's rows, so the March 31 order never shows.
            var first = Api.Post("money/user-balance", new { begin_date = "2024-03-28", end_date = "2024-04-02", current_page = 1, page_size = 40 }, jwt);
            Assert.Equal(200, (int)first["status_code"]);
            var r = first["result"];
            Assert.Equal(new DateTime(2024, 4, 1), (DateTime)r["date"]);
            // The page size comes back as 15 although 40 was asked, so the 16 April rows fill page
            // 1 and leave one row for page 2.
            Assert.Equal(15, (int)r["page_size"]);
            Assert.Equal(15, ((JArray)r["list"]).Count);
            // Newest first: the first row is 16 (i = 15, April 2 at 10:15), and the row left for
            // page 2 is 1 (i = 0, April 1 at 10:00).
            Assert.Equal("16", (string)r["list"][0]["order_money"]);
            var second = Api.Post("money/user-balance", new { begin_date = "2024-03-28", end_date = "2024-04-02", current_page = 2, page_size = 40 }, jwt)["result"];
            Assert.Equal("1", (string)((JArray)second["list"]).Single()["order_money"]);

            // A month with no seeded orders still answers 200 with an empty list.
            var empty = Api.Post("money/user-balance", new { begin_date = "2023-01-01", end_date = "2023-01-31" }, jwt);
            Assert.Equal(200, (int)empty["status_code"]);
            Assert.Empty((JArray)empty["result"]["list"]);
        }

        [Fact]
        public void MoneyRoutesRefuseAMissingBody()
        {
            string userId;
            string jwt = Api.NewMember(out userId);
            foreach (string route in new[] { "money/user-analysis", "money/user-profit-loss", "money/user-balance" })
            {
                // A null body sends nothing at all; each of the three routes must answer 403 with
                // the same message.
                var body = Api.Read(Api.Send(HttpMethod.Post, route, null, jwt));
                Assert.Equal(403, (int)body["status_code"]);
                Assert.Equal("条件不完整!", (string)body["error"]["message"]);
            }
        }
    }
}
