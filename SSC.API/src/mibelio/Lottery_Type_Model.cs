namespace mibelio
{
    /// <summary>
    /// 彩种 (one row of lottery_type)
    /// </summary>
    public class Lottery_Type_Model
    {
        public string lottery_code;
        /// <summary>
        /// a LotteryTemplateCode
        /// </summary>
        public string template;
    }
}
