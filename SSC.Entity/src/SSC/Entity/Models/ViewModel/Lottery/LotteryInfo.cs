namespace SSC.Entity.Models.ViewModel.Lottery
{
    /// <summary>
    /// 彩票站：主页-开奖中心-開奖信息
    /// </summary>
    public class LotteryInfo
    {
        /// <summary>
        /// Every field is a string, including times and numbers, so sorting by open_time or
        /// expect_number compares text, not values.
        /// </summary>
        public string id { get; set; }//開獎編號
        public string lottery_name { get; set; }//彩票名稱
        public string lottery_type { get; set; }//彩票類型

        public string expect_number { get; set; }//開獎期號
        public string open_number { get; set; }//開獎號碼
        public string fenxi { get; set; }//分析
        public string open_time { get; set; }//開獎時間
        public string account_times { get; set; }//帳號次數
        public string account_time { get; set; }//帳號時間
    }
    /// <summary>
    /// 彩票站：主页-开桌-數字出現規律
    /// </summary>
    public class DigitInfo
    {
        /// <summary>
        /// The codes are kept as strings, so checks must compare against "10", "20" or "21" as
        /// text.
        /// </summary>
        public string digit_status { get; set; }//狀態（正常:10、杀:20、本身杀:21）
        public string attribute { get; set; }//屬性（大、小、单、双）
    }
}
