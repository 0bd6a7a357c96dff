/*
 * Static helpers that mask a user ID for display and parse strings into decimal or double,
 * returning zero instead of throwing on empty or bad input.
 */
namespace SSC.Entity.Common
{
    public class SystemTool
    {
        /// <summary>
        /// 用户ID显示处理
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static string FormatUserId(string userId)
        {
            // IDs longer than three characters keep their first three characters plus "***", so
            // "abcdef" becomes "abc***". Null, blank or short IDs are returned unchanged.
            if (!string.IsNullOrWhiteSpace(userId) && userId.Length > 3)
            {
                return userId.Substring(0, 3) + "***";
            }
            return userId;
        }



        /// <summary>
        /// 高精度字符串转decimal的方法，null或空串返回0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static decimal StringToDecimal(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return decimal.Zero;
            }
            var result = decimal.Zero;
            // TryParse uses the current culture and sets result to zero on failure, so unparseable
            // text returns 0, just like empty text.
            decimal.TryParse(str, out result);
            return result;
        }

        /// <summary>
        /// 普通字符串转double的方法，null或空串返回0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static double StringToDouble(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            var result = 0.0;
            // As with the decimal version, a failed parse leaves 0.0, so callers cannot tell
            // invalid input from a real zero.
            double.TryParse(str, out result);
            return result;
        }
    }
}
