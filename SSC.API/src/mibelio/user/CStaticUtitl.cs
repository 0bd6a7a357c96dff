namespace mibelio.user
{
    /// <summary>
    /// 显示用的遮蔽: a member's bank and contact details as shown back to the member, so that a
    /// screen or an answer never carries them whole. Empty values stay empty.
    /// </summary>
    public class CStaticUtitl
    {
        /// <summary>
        /// 开户人: the first character, the rest as * (张三丰 → 张**).
        /// </summary>
        public static string FormatBank_user(string bank_user)
        {
            if (string.IsNullOrEmpty(bank_user))
            {
                return "";
            }
            return bank_user.Substring(0, 1) + new string('*', bank_user.Length - 1);
        }

        /// <summary>
        /// 银行卡号: only the last four digits shown (6222021234567890123 → ***************0123).
        /// </summary>
        public static string FormatBank_Number(string bank_number)
        {
            if (string.IsNullOrEmpty(bank_number))
            {
                return "";
            }
            int shown = System.Math.Min(4, bank_number.Length / 2);
            return new string('*', bank_number.Length - shown) + bank_number.Substring(bank_number.Length - shown);
        }

        /// <summary>
        /// 联系电话: the first three and the last four digits (13812345678 → 138****5678).
        /// </summary>
        public static string FormatTel(string tel)
        {
            if (string.IsNullOrEmpty(tel))
            {
                return "";
            }
            if (tel.Length < 8)
            {
                return tel.Substring(0, 1) + new string('*', tel.Length - 1);
            }
            return tel.Substring(0, 3) + new string('*', tel.Length - 7) + tel.Substring(tel.Length - 4);
        }

        /// <summary>
        /// 联系地址: the first half shown, the rest as * (广东省深圳市南山区科技园 → 广东省深圳市******).
        /// </summary>
        public static string FormatAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return "";
            }
            int shown = address.Length / 2;
            return address.Substring(0, shown) + new string('*', address.Length - shown);
        }
    }
}
