namespace SSC.Entity.System
{
    /// <summary>
    /// 首页玩法 (home rules) shared by 时时彩 and 11选5: the rule ids the betting page sends once
    /// CMobileUtil.GetHomeRuleId has read them. 定位胆 is the one-position play (后一直选), stored
    /// as the class's own 定位胆 bet type; 牛牛 and 斗牛大小单双 are bet ids of lottery_setting too.
    /// </summary>
    public class SSC_11X5_Home_Rule
    {
        public const int 定位胆 = 79;
        public const int 牛牛 = 80;
        public const int 斗牛大小单双 = 81;
    }

    /// <summary>
    /// 时时彩玩法 ids (bet_id of lottery_setting, class SSC).
    /// </summary>
    public class SSC_11X5_Bet_Type
    {
        public const int 后一直选 = 12;
        public const int 定位胆 = 14;
    }
}
