/*
 * Holds the SYSTEM_NAME and SYSTEM_MAINWEBSITE appSettings values, read once at type
 * initialization; a missing key gives null.
 */
using System.Configuration;

namespace SSCMobile
{
    /// <summary>
    /// 网站设定 (Web.config appSettings)
    /// </summary>
    public class ClsAppSetting
    {
        public static string SYSTEM_NAME = ConfigurationManager.AppSettings["SYSTEM_NAME"];
        public static string SYSTEM_MAINWEBSITE = ConfigurationManager.AppSettings["SYSTEM_MAINWEBSITE"];
    }
}
