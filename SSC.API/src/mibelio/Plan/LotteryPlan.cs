using System;
using System.Data;
using ClsDatabase;
using UULottery.Entity;

namespace mibelio.Plan
{
    /// <summary>
    /// 开奖计划: a lottery draws issue_count times a day, the first draw interval_seconds after
    /// begin_time and then every interval_seconds; betting on an issue runs from the draw before
    /// it until stop_seconds before its own draw. The issue number is the draw day as yyyyMMdd
    /// followed by the issue order, zero-padded to order_digits. 香港六合彩 (lottery 12) has no plan
    /// row: it draws on the listed dates of lhc_schedule.
    /// </summary>
    public class LotteryPlan
    {
        private readonly TimeSpan beginTime;
        private readonly int intervalSeconds;
        private readonly int issueCount;
        private readonly int stopSeconds;
        private readonly int orderDigits;
        private readonly bool listed;

        public LotteryPlan(int lottery_id)
        {
            DataRow dr = new CDBServer().QueryRow("SELECT * FROM lottery_plan WHERE lottery_type = @p0", lottery_id);
            listed = dr == null && lottery_id == (int)UULottery.utils.Constants.Lottery.LotteryID.HONG_KONG_LIU_HE_CAI;
            if (listed)
            {
                return;
            }
            if (dr == null)
            {
                throw new ArgumentException("no draw plan for lottery " + lottery_id);
            }
            beginTime = TimeSpan.Parse(Convert.ToString(dr["begin_time"]));
            intervalSeconds = Convert.ToInt32(dr["interval_seconds"]);
            issueCount = Convert.ToInt32(dr["issue_count"]);
            stopSeconds = Convert.ToInt32(dr["stop_seconds"]);
            orderDigits = Convert.ToInt32(dr["order_digits"]);
        }

        private LotterySchedule Schedule(DateTime day, int order)
        {
            DateTime announce = day.Date + beginTime + TimeSpan.FromSeconds((double)intervalSeconds * order);
            return new LotterySchedule()
            {
                StartTime = announce.AddSeconds(-intervalSeconds),
                EndTime = announce.AddSeconds(-stopSeconds),
                AnnounceTime = announce,
                IssueOrder = order,
                Expect_number = day.ToString("yyyyMMdd") + order.ToString().PadLeft(orderDigits, '0')
            };
        }

        /// <summary>
        /// The issue now taken for betting: the first whose draw is still to come, today's or
        /// else the first of the next day; for a listed lottery the listed draw open now.
        /// </summary>
        public LotterySchedule getCurrentLotterySchedule()
        {
            if (listed)
            {
                return LotteryScheduleList.getXGLHCLotterySchedule();
            }
            DateTime now = CDBServer.GetServerCurrentTime();
            DateTime day = now.Date;
            double sinceBegin = (now - day - beginTime).TotalSeconds;
            int order = sinceBegin < 0 ? 1 : (int)Math.Floor(sinceBegin / intervalSeconds) + 1;
            if (order > issueCount)
            {
                day = day.AddDays(1);
                order = 1;
            }
            return Schedule(day, order);
        }

        /// <summary>
        /// The issue number of the current schedule.
        /// </summary>
        public string getNextExpectNumber()
        {
            return getCurrentLotterySchedule().Expect_number;
        }

        /// <summary>
        /// The schedule of one issue number, or null when the number is not one of this plan's.
        /// </summary>
        public LotterySchedule getLotterySchedule(string expect)
        {
            if (listed)
            {
                return LotteryScheduleList.getXGLHCLotterySchedule(expect);
            }
            DateTime day;
            int order;
            if (string.IsNullOrEmpty(expect) || expect.Length != 8 + orderDigits
                || !DateTime.TryParseExact(expect.Substring(0, 8), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out day)
                || !int.TryParse(expect.Substring(8), System.Globalization.NumberStyles.None, null, out order) || order < 1 || order > issueCount)
            {
                return null;
            }
            return Schedule(day, order);
        }
    }
}
