namespace ClsDatabase
{
    /// <summary>
    /// 系统设定 (table system_config: name, value)
    /// </summary>
    public class CDBSystem_config : CDBServer
    {
        /// <summary>
        /// The value of one setting, or null when it is missing.
        /// </summary>
        public string GetInfo(string name)
        {
            object value = Scalar("SELECT value FROM system_config WHERE name = @p0", name);
            return value == null ? null : value.ToString();
        }
    }
}
