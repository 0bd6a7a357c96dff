using System;
using System.Collections;
using System.Data;
using ClsDatabase;

namespace mibelio.system
{
    /// <summary>
    /// 彩种缓存: lottery_type rows, read once per lottery.
    /// </summary>
    public class Lottery_type_Cache
    {
        private static readonly Hashtable cache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// The lottery, or null when there is no such lottery.
        /// </summary>
        public static Lottery_Type_Model getById(int lottery_id)
        {
            Lottery_Type_Model model = (Lottery_Type_Model)cache[lottery_id];
            if (model == null)
            {
                DataRow dr = new CDBServer().QueryRow("SELECT lottery_code, template FROM lottery_type WHERE lottery_id = @p0", lottery_id);
                if (dr == null)
                {
                    return null;
                }
                model = new Lottery_Type_Model() { lottery_code = Convert.ToString(dr["lottery_code"]), template = Convert.ToString(dr["template"]) };
                cache[lottery_id] = model;
            }
            return model;
        }
    }
}
