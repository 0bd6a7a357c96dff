using System;
using ClsDatabase;

namespace SSCMobile.Controllers
{
    /// <summary>
    /// 手机端共用方法
    /// </summary>
    public class CMobileUtil
    {
        /// <summary>
        /// 彩种名称
        /// </summary>
        public static string GetLotteryName(int lottery_id)
        {
            return Convert.ToString(new CDBServer().Scalar("SELECT lottery_name FROM lottery_type WHERE lottery_id = @p0", lottery_id));
        }

        /// <summary>
        /// 银行卡支付方式: the payment code of the member's bank (工商银行 → ICBC), as the deposit
        /// and payment pages name banks; "" for a bank not listed or no bank.
        /// </summary>
        public static string GetbankInfoPayType(string bank_name)
        {
            switch (bank_name)
            {
                case "中国银行": return "BOC";
                case "建设银行": return "CCB";
                case "工商银行": return "ICBC";
                case "农业银行": return "ABC";
                case "民生银行": return "CMBC";
                case "光大银行": return "CEB";
                case "交通银行": return "BOCOM";
                case "招商银行": return "CMB";
                case "中信银行": return "CITIC";
                case "华夏银行": return "HXB";
                case "平安银行": return "PAB";
                case "中国邮政储蓄银行": return "PSBC";
                case "上海浦东发展银行": return "SPDB";
                default: return "";
            }
        }

        /// <summary>
        /// 玩法名称: the name of a play (bet_id) of a lottery class and pan in lottery_setting.
        /// </summary>
        public static string GetHomeRuleName(int lottery_class, string lottery_pan, int rule_id)
        {
            return Convert.ToString(new CDBServer().Scalar("SELECT bet_name FROM lottery_setting WHERE lottery_class = @p0 AND lottery_pan = @p1 AND bet_id = @p2", lottery_class, lottery_pan, rule_id));
        }
    }
}
