using System.Collections;
using System.Configuration;

namespace mibelio.SLApi
{
    /// <summary>
    /// The bet databases, one per server_zone: Web.config connection strings named
    /// server_zone_{zone}.
    /// </summary>
    public class CUser_lottery_pan
    {
        private const string Prefix = "server_zone_";

        /// <summary>
        /// zone → connection string, for every zone.
        /// </summary>
        public static Hashtable GetAllConnectionString()
        {
            Hashtable zones = new Hashtable();
            foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings)
            {
                if (cs.Name.StartsWith(Prefix))
                {
                    zones[cs.Name.Substring(Prefix.Length)] = cs.ConnectionString;
                }
            }
            return zones;
        }

        public static string GetConnectionString(string server_zone)
        {
            return ConfigurationManager.ConnectionStrings[Prefix + server_zone].ConnectionString;
        }
    }
}
