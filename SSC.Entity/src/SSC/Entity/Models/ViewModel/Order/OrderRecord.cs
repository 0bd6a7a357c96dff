namespace SSC.Entity.Models.ViewModel.Order
{
    /// <summary>
    /// 彩票站：個人中心-彩票管理-用戶記錄
    /// </summary>
    public class OrderRecord
    {
        public string user_name;//用户名
        public string order_id;//订单编号
        public string issue_number;//开奖期号
        public int lottery_id;//彩种代码
        public string lottery_name;//彩种名称
        public string rule_id;//玩法代码
        public string rule_name;//玩法名称
        public string insert_date;//投注时间
        public int bet_mode;//投注模式代码
        public string bet_mode_name;//投注模式名称
        public decimal bet_unit_price;//投注倍数
        public string order_status;//订单状态
        public string open_number;//开奖号码
        /// <summary>
        /// Stored as text, unlike win_amount, so any arithmetic on it needs parsing first.
        /// </summary>
        public string bet_amount;//投注金额
        public string unit_payment_price;//单注奖金
        public string return_point;//返水比例(%)
        public string bet_count;//投注注数
        public string bet_number;//投注号码
        /// <summary>
        /// Negative values are status codes rather than money, so totals or displays of winnings
        /// must exclude or translate them first.
        /// </summary>
        public decimal win_amount;//中奖金额(0表示未中奖,-1表示已包赔且赔金已经从余额中扣除,-2表示撤单且已经将之前冻结的金额返回账户余额)
    }
}
