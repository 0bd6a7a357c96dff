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

        /// <summary>
        /// 首页玩法ID of the rule id the betting page sends: 时时彩's 后一直选 is the home rule 定位胆
        /// (one position, stored as 定位胆); any other rule id is its own home rule.
        /// </summary>
        public static int GetHomeRuleId(int lottery_class, string rule_id)
        {
            int rule = Convert.ToInt32(rule_id);
            if (lottery_class == (int)SSC.Entity.System.LotteryTemplate.SSC && rule == SSC.Entity.System.SSC_11X5_Bet_Type.后一直选)
            {
                return SSC.Entity.System.SSC_11X5_Home_Rule.定位胆;
            }
            return rule;
        }

        /// <summary>
        /// 投注号码格式 (复式): positions stay split by ',', the numbers of a position are split by ' '
        /// (two digits a number for 11选5 and PK10, one otherwise), e.g. "12,3" → "1 2,3".
        /// </summary>
        public static string bet_record_format(int lottery_class, string content)
        {
            int size = lottery_class == (int)SSC.Entity.System.LotteryTemplate.ElevenX5 || lottery_class == (int)SSC.Entity.System.LotteryTemplate.PK10 ? 2 : 1;
            string[] positions = content.Split(',');
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = string.Join(" ", BetNumbers(positions[i], size));
            }
            return string.Join(",", positions);
        }

        /// <summary>
        /// 单式: one ticket of one-digit numbers, a position each, e.g. "12345" → "1,2,3,4,5".
        /// </summary>
        public static string bet_record_format2(string content)
        {
            return string.Join(",", BetNumbers(content.Replace(",", " "), 1));
        }

        /// <summary>
        /// 11选5单式: one ticket of two-digit numbers, a position each, e.g. "010203" → "01,02,03".
        /// </summary>
        public static string bet_record_format3(string content)
        {
            return string.Join(",", BetNumbers(content.Replace(",", " "), 2));
        }

        private static string[] BetNumbers(string text, int size)
        {
            System.Collections.Generic.List<string> numbers = new System.Collections.Generic.List<string>();
            foreach (string token in text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                for (int i = 0; i < token.Length; i += size)
                {
                    numbers.Add(token.Substring(i, Math.Min(size, token.Length - i)));
                }
            }
            return numbers.ToArray();
        }
    }
}
