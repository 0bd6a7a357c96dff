namespace SSCMobile.Models
{
    /// <summary>
    /// 投注模式 as the order records name it: R = 官方模式 (bet_mode 1), Z = 信用模式 (bet_mode 2).
    /// </summary>
    public enum BetType
    {
        R = 1,
        Z = 2
    }
}
