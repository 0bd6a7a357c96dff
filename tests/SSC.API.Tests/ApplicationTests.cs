/*
 * Checks the application routes against the data seeded by schema.sql and against the issue plan
 * of lottery 1, whose issue numbers CurrentExpect recomputes from the clock. Some tests edit a
 * seeded row through Api.Sql to reach an error case and then restore it in a finally block. This
 * matters because every test reads the same database.
 */
using System;
using System.Linq;
using System.Threading;
using mibelio.Plan;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSC.API.Tests
{
    public class ApplicationTests
    {
        private static JObject Entry(JObject menu, string template, int lotteryId)
        {
            var group = menu["result"]["lottery"].First(g => (string)g["template_name"] == template);
            return (JObject)group["lottery"].FirstOrDefault(l => (int)l["lottery_id"] == lotteryId);
        }

        /// <summary>
        /// Lottery 1 has 288 five-minute issues a day, numbered from 001. The issue running at a
        /// given time is its seconds since midnight divided by 300, plus 1. For example, at
        /// 00:07:30, 450 / 300 = 1, which gives issue 002, announced at 00:10.
        /// </summary>
        private static string CurrentExpect(DateTime now)
        {
            int order = (int)(now - now.Date).TotalSeconds / 300 + 1;
            return order > 288 ? now.Date.AddDays(1).ToString("yyyyMMdd") + "001" : now.ToString("yyyyMMdd") + order.ToString("000");
        }

        [Fact]
        public void LotteryMenuGroupsOpenLotteriesWithNextIssueLastDrawAndAFallingCountdown()
        {
            DateTime before = DateTime.Now;
            var menu = Api.Get("application/lottery-menu");
            DateTime after = DateTime.Now;
            Assert.Equal(200, (int)menu["status_code"]);
            Assert.Equal(9, menu["result"]["lottery"].Count());
            var cq = Entry(menu, "SSC", 1);
            // A five-minute boundary may pass between the two clock reads, so the issue for either
            // read is accepted.
            Assert.Contains((string)cq["expect_number"], new[] { CurrentExpect(before), CurrentExpect(after) });
            Assert.Equal(Convert.ToString(Api.Sql("SELECT expect_number FROM lottery_info WHERE lottery_type = 1 ORDER BY open_time DESC, id DESC LIMIT 1")), (string)cq["last_expect_number"]);
            double diff = (double)cq["time_diff"];
            // An issue lasts 300 s and closes 30 s before its announce time, so the seconds left
            // until closing fall between −30 and 270.
            Assert.InRange(diff, -30, 270);
            // Lottery 18 draws at each bet and has no planned issue, so its expect number is
            // empty.
            Assert.Equal("", (string)Entry(menu, "SSC", 18)["expect_number"]);
            Assert.NotNull(Entry(menu, "11X5", 5));
            Assert.NotNull(Entry(menu, "PCEGG", 19));
            var hk6 = Entry(menu, "HK6", 12);
            // Lottery 12 takes its issue from the seeded lhc_schedule row 2026141, which closes
            // more than 29 days ahead.
            Assert.Equal("2026141", (string)hk6["expect_number"]);
            Assert.True((double)hk6["time_diff"] > 29 * 86400);

            // Waiting over a second makes a whole-second countdown fall by at least 1. The check
            // is skipped if the issue rolled over meanwhile, because the new issue's countdown
            // starts high again.
            Thread.Sleep(1100);
            var again = Entry(Api.Get("application/lottery-menu"), "SSC", 1);
            if ((string)again["expect_number"] == (string)cq["expect_number"])
                Assert.True((double)again["time_diff"] <= diff - 1);
        }

        [Fact]
        public void AnnouncementsGiveTwoPopupsForAlertAndUpToSixOtherwise()
        {
            var alert = Api.Get("application/announcements?newsType=alert");
            Assert.Equal(200, (int)alert["status_code"]);
            var popups = (JArray)alert["result"];
            // Only news_type 0 items come back as alert popups, with the maintenance notice first.
            // With no type, or with "other", six items come back, and "other" includes type 1
            // items.
            Assert.Equal(2, popups.Count);
            Assert.Equal("系统维护通知", (string)popups[0]["news_title"]);
            Assert.All(popups, n => Assert.Equal(0, (int)n["news_type"]));
            Assert.All(popups, n => Assert.False(string.IsNullOrEmpty((string)n["news_content"]) || string.IsNullOrEmpty((string)n["date_time"])));
            Assert.Equal(6, ((JArray)Api.Get("application/announcements")["result"]).Count);
            var other = (JArray)Api.Get("application/announcements?newsType=other")["result"];
            Assert.Equal(6, other.Count);
            Assert.Contains(other, n => (int)n["news_type"] == 1);
        }

        [Fact]
        public void WinnerInformationsListRecentWinsWithMaskedUserIds()
        {
            var winners = Api.Get("application/winner-informations?count=5");
            Assert.Equal(200, (int)winners["status_code"]);
            var list = (JArray)winners["result"];
            var win = list.First(w => (decimal)w["rewardAmount"] == 19500m);
            // A login name keeps its first three characters and ends in ***, and no entry may show
            // an unmasked name.
            Assert.Equal("luc***", (string)win["loginName"]);
            Assert.Equal("重庆时时彩", (string)win["lotteryName"]);
            Assert.DoesNotContain(list, w => ((string)w["loginName"]).StartsWith("lucky"));
        }

        [Fact]
        public void PopularLotterySplitsTheLatestDrawOfEachHotLottery()
        {
            var popular = Api.Get("application/popular-lottery");
            Assert.Equal(200, (int)popular["status_code"]);
            var list = (JArray)popular["result"];
            // Lottery 10 is left out of the hot list.
            Assert.DoesNotContain(list, l => (int)l["lottery_type"] == 10);
            var cq = list.First(l => (int)l["lottery_type"] == 1);
            string open = Convert.ToString(Api.Sql("SELECT open_number FROM lottery_info WHERE lottery_type = 1 ORDER BY open_time DESC, id DESC LIMIT 1"));
            Assert.Equal(open, (string)cq["open_number"]);
            // split_open_number is open_number cut at each comma, in the same order.
            Assert.Equal(open.Split(','), cq["split_open_number"].Select(n => (string)n));
            Assert.Equal("重庆时时彩", (string)cq["lottery_name"]);
        }

        [Fact]
        public void PromotionListsTheShownPromotions()
        {
            var promotion = Api.Get("application/promotion");
            Assert.Equal(200, (int)promotion["status_code"]);
            var list = (JArray)promotion["result"];
            Assert.Equal(3, list.Count);
            Assert.Equal("新会员首存送 20%", (string)list[0]["title"]);
            Assert.Equal("http://127.0.0.1:8080/promotion/1", (string)list[0]["jump_url"]);
        }

        [Fact]
        public void MobileLotteryGivesFourUrlsAndA400WhenOneIsMissing()
        {
            var urls = Api.Get("application/mobile-lottery");
            Assert.Equal(200, (int)urls["status_code"]);
            Assert.Equal("http://127.0.0.1:8080/download/ssc.ipa", (string)urls["result"]["ios_mobile_download_url"]);
            // The result holds exactly the four url fields.
            Assert.Equal(4, ((JObject)urls["result"]).Count);
            string value = Convert.ToString(Api.Sql("SELECT value FROM system_config WHERE name = 'IOS_MOBILE_H5_DOWNLOAD_URL'"));
            // Removing a single url row from system_config makes the whole route answer 400. The
            // finally block writes the value back for the tests that follow.
            Api.Sql("DELETE FROM system_config WHERE name = 'IOS_MOBILE_H5_DOWNLOAD_URL'");
            try
            {
                var missing = Api.Read(Api.Send(System.Net.Http.HttpMethod.Get, "application/mobile-lottery"));
                Assert.Equal(400, (int)missing["status_code"]);
                Assert.Equal("获取手机购彩地址失败!", (string)missing["error"]["message"]);
            }
            finally
            {
                Api.Sql("INSERT INTO system_config (name, value) VALUES ('IOS_MOBILE_H5_DOWNLOAD_URL', @p0)", value);
            }
        }

        [Fact]
        public void PlanNumbersIssuesByDayAndOrderAndClosesBeforeEachDraw()
        {
            var plan = new LotteryPlan(1);
            DateTime before = DateTime.Now;
            var current = plan.getCurrentLotterySchedule();
            Assert.Contains(current.Expect_number, new[] { CurrentExpect(before), CurrentExpect(DateTime.Now) });
            // The window is 301 s: one issue's length plus a second for the clock passing between
            // the two reads.
            Assert.InRange(current.AnnounceTime, before, before.AddSeconds(301));
            Assert.Equal(TimeSpan.FromSeconds(300), current.AnnounceTime - current.StartTime);
            Assert.Equal(TimeSpan.FromSeconds(30), current.AnnounceTime - current.EndTime);

            var back = plan.getLotterySchedule(current.Expect_number);
            Assert.Equal(current.AnnounceTime, back.AnnounceTime);
            Assert.Equal(current.IssueOrder, back.IssueOrder);
            // Issue 288 is announced at the next midnight and issue 001 at 00:05, which matches
            // CurrentExpect's arithmetic.
            var last = plan.getLotterySchedule("20260301288");
            Assert.Equal(new DateTime(2026, 3, 2), last.AnnounceTime);
            Assert.Equal(new DateTime(2026, 3, 1, 0, 5, 0), plan.getLotterySchedule("20260301001").AnnounceTime);
            // Each of these fails the issue format: no value, a wrong length (10 or 12
            // characters), order 000 or 289, month 13, a letter O inside the date, or a sign or a
            // space where the order digits belong.
            foreach (string bad in new[] { null, "", "2026030100", "202603010001", "20260301000", "20260301289", "20261301001", "2026O301001", "20260301-01", "20260301+01", "20260301 01" })
                Assert.Null(plan.getLotterySchedule(bad));
            // For lottery 10, the same issue number is announced at the next midnight instead of
            // at 00:05.
            Assert.Equal(new DateTime(2026, 3, 2), new LotteryPlan(10).getLotterySchedule("20260301001").AnnounceTime);

            Assert.Equal(2026141, LotteryScheduleList.getXGLHCLotterySchedule().IssueOrder);
            string end = Convert.ToString(Api.Sql("SELECT end_time FROM lhc_schedule WHERE issue_order = 2026141"));
            // Setting the end time one minute in the past makes the HK6 issue count as closed, so
            // no schedule is returned. The original end_time is written back in finally.
            Api.Sql("UPDATE lhc_schedule SET end_time = datetime('now','localtime','-1 minutes') WHERE issue_order = 2026141");
            try
            {
                Assert.Null(LotteryScheduleList.getXGLHCLotterySchedule());
            }
            finally
            {
                Api.Sql("UPDATE lhc_schedule SET end_time = @p0 WHERE issue_order = 2026141", end);
            }
        }
    }
}
