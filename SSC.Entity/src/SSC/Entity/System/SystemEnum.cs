/*
 * Fixed lookups: login-type labels, the two bet modes, an id for each lottery, and the template
 * families.
 */
namespace SSC.Entity.System
{
    public class SystemEnum
    {
        /// <summary>
        /// The array index is the login type number 0–2 accepted by SignInViewModel. The array
        /// itself is static and mutable.
        /// </summary>
        public static string[] LoginType = new string[] { "网页版", "手机版-Android", "手机版-IOS" };
    }

    /// <summary>
    /// The credit mode takes the implicit value 2, following 官方模式 = 1.
    /// </summary>
    public enum BetType
    {
        //官方模式
        官方模式 = 1,
        //信用模式
        信用模式
    }

    //所有彩票玩法类型
    public enum LotteryType
    {
        /// <summary>
        /// The ids run from 1 to 40 without gaps. The enum shares its name with the LotteryType
        /// class under Models.ViewModel.Application.
        /// </summary>
        CQSSC = 1,
        JXSSC = 2,
        HLJSSC = 3,
        XJSSC = 4,
        GD11X5 = 5,
        JX11X5 = 6,
        CQ11X5 = 7,
        SD11X5 = 8,
        SSL = 9,
        F3D = 10,
        PL3 = 11,
        HK6 = 12,
        WFC = 13,
        JSK3 = 14,
        SFC = 15,
        EFC = 16,
        FFC = 17,
        MMC = 18,
        PCEGG = 19,
        BJPK10 = 20,
        GXK3 = 21,
        GXKLSF = 22,
        TJSSC = 23,
        GDKLSF = 24,
        XYNC = 25,
        BJKL8 = 26,
        HGFFC = 27,
        XYFT = 28,
        BJ11X5 = 29,
        ANKS = 30,
        HUBKS = 31,
        MSPK10 = 32,
        MSSSC = 33,
        F511X5 = 34,
        F311X5 = 35,
        F211X5 = 36,
        FF11X5 = 37,
        SDLFFC = 38,
        F5HK6 = 39,
        TENCENTFFC = 40,
    }

    //所有彩票模板类型
    public enum LotteryTemplate
    {
        /// <summary>
        /// The values run SSC 1 through PCEGG 6 implicitly, then KL8 7, PK10 10 and GXKLSF 12,
        /// leaving 8, 9 and 11 unassigned. The enum shares its name with the LotteryTemplate class.
        /// </summary>
        SSC = 1,
        ElevenX5,
        F3D,
        HK6,
        K3,
        PCEGG,
        KL8 = 7,
        PK10 = 10,
        GXKLSF = 12,
    }
}
