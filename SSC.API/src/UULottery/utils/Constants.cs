namespace UULottery.utils
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constants
    {
        public class Lottery
        {
            /// <summary>
            /// 彩种ID (lottery_type.lottery_id)
            /// </summary>
            public enum LotteryID
            {
                HONG_KONG_LIU_HE_CAI = 12
            }
        }
    }
}
