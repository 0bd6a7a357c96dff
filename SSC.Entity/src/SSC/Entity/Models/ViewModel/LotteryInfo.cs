/*
 * Draw information for one lottery: id, name, type, issue, open number, analysis text, open time
 * and two account-time values, all as strings.
 */
namespace SSC.Entity.Models.ViewModel
{
    public class LotteryInfo
    {
        public string id { get; set; }
        public string lottery_name { get; set; }
        public string lottery_type { get; set; }
        public string expect_number { get; set; }
        public string open_number { get; set; }
        public string fenxi { get; set; }
        public string open_time { get; set; }
        public string account_times { get; set; }
        public string account_time { get; set; }
    }
}
