namespace mibelio.Util
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public class CUtil
    {
        /// <summary>
        /// 字符串转int, null、空串或非数字返回0
        /// </summary>
        public static int string2int(string str)
        {
            int result;
            return int.TryParse(str, out result) ? result : 0;
        }
    }
}
