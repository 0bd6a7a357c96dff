using System;

namespace UULottery.Entity
{
    /// <summary>
    /// 一期的开奖排程: betting is open from StartTime to EndTime, and the draw is at AnnounceTime.
    /// </summary>
    public class LotterySchedule
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime AnnounceTime { get; set; }
        /// <summary>
        /// 当天第几期 (for lottery 12: the listed issue number)
        /// </summary>
        public int IssueOrder { get; set; }
        public string Expect_number { get; set; }
    }
}
