using System;
using System.Data;
using ClsDatabase;
using UULottery.Entity;

namespace mibelio.Plan
{
    /// <summary>
    /// Lotteries drawn on listed dates rather than by a daily plan.
    /// </summary>
    public class LotteryScheduleList
    {
        /// <summary>
        /// 香港六合彩 (lottery 12): the listed draw open for betting now, or null when none is.
        /// </summary>
        public static LotterySchedule getXGLHCLotterySchedule()
        {
            return Listed("start_time <= datetime('now','localtime') AND end_time > datetime('now','localtime') ORDER BY announce_time LIMIT 1");
        }

        /// <summary>
        /// 香港六合彩: the listed draw whose issue number is expect, or null when none is.
        /// </summary>
        public static LotterySchedule getXGLHCLotterySchedule(string expect)
        {
            return Listed("issue_order = @p0", expect);
        }

        private static LotterySchedule Listed(string condition, params object[] args)
        {
            DataRow dr = new CDBServer().QueryRow("SELECT * FROM lhc_schedule WHERE " + condition, args);
            if (dr == null)
            {
                return null;
            }
            return new LotterySchedule()
            {
                StartTime = Convert.ToDateTime(dr["start_time"]),
                EndTime = Convert.ToDateTime(dr["end_time"]),
                AnnounceTime = Convert.ToDateTime(dr["announce_time"]),
                IssueOrder = Convert.ToInt32(dr["issue_order"]),
                Expect_number = Convert.ToString(dr["issue_order"])
            };
        }
    }
}
