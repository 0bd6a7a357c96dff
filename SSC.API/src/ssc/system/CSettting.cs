using ClsDatabase;

namespace ssc.system
{
    /// <summary>
    /// 系统设定 (system_config)
    /// </summary>
    public class CSettting
    {
        /// <summary>
        /// The value of one setting, or null when it is missing.
        /// </summary>
        public static string getSetting(string key)
        {
            return new CDBSystem_config().GetInfo(key);
        }
    }
}
