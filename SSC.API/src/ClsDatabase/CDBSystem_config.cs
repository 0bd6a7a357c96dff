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

        /// <summary>
        /// The value of one setting, or null when it is missing, read from the database now (the
        /// callers ask without a cache).
        /// </summary>
        public string GetInfo(string name, bool useCache)
        {
            return GetInfo(name);
        }

        /// <summary>
        /// The values of several settings by name. With skipMissing a setting missing from the
        /// table is left out of the dictionary; without it, it is there with null.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetInfo(bool skipMissing, string[] names)
        {
            var values = new System.Collections.Generic.Dictionary<string, string>();
            foreach (string name in names)
            {
                string value = GetInfo(name);
                if (value != null || !skipMissing)
                {
                    values[name] = value;
                }
            }
            return values;
        }
    }
}
