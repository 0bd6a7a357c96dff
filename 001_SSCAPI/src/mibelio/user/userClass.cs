using System;
using System.Data;

namespace mibelio.user
{
    /// <summary>
    /// 会员: one row of the users table, as loaded when the session was checked.
    /// </summary>
    public class userClass
    {
        public string user_id;
        public int user_type;
        public string user_number;
        public double user_money;

        public userClass(DataRow dr)
        {
            user_id = Convert.ToString(dr["user_id"]);
            user_type = Convert.ToInt32(dr["user_type"]);
            user_number = Convert.ToString(dr["user_number"]);
            user_money = Convert.ToDouble(dr["user_money"]);
        }
    }
}
