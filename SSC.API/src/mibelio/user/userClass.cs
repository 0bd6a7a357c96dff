using System;
using System.Data;
using ClsDatabase;
using mibelio.SLApi;

namespace mibelio.user
{
    /// <summary>
    /// 会员: one row of the users table, as loaded when the session was checked. user_money is the
    /// balance; the money of unsettled bets stays in it and is frozen (money_dongjie), so the
    /// available money is user_money − money_dongjie().
    /// </summary>
    public class userClass
    {
        public string user_id;
        public int user_type;
        public string user_number;
        public double user_money;
        /// <summary>
        /// 冻结金额 as last stored (updateMoney_dongjie)
        /// </summary>
        public double bet_money;
        public string bank_name;
        public string bank_user;
        public string bank_number;
        public string lottery_pan;
        public string server_zone;
        public string user_level;
        public string is_xuxian;
        public string update_time;
        public string is_bet_alert;
        public string is_show_betconfirm;
        public vipClass vip;
        public string vipName;
        private double _level_value;

        public userClass(DataRow dr)
        {
            user_id = Convert.ToString(dr["user_id"]);
            user_type = Convert.ToInt32(dr["user_type"]);
            user_number = Convert.ToString(dr["user_number"]);
            user_money = Convert.ToDouble(dr["user_money"]);
            bet_money = Convert.ToDouble(dr["money_dongjie"]);
            bank_name = Convert.ToString(dr["bank_name"]);
            bank_user = Convert.ToString(dr["bank_user"]);
            bank_number = Convert.ToString(dr["bank_number"]);
            lottery_pan = Convert.ToString(dr["lottery_pan"]);
            server_zone = Convert.ToString(dr["server_zone"]);
            user_level = Convert.ToString(dr["level"]);
            _level_value = Convert.ToDouble(dr["level_value"]);
            is_xuxian = Convert.ToString(dr["is_xuxian"]);
            update_time = Convert.ToString(dr["update_time"]);
            is_bet_alert = Convert.ToString(dr["is_bet_alert"]);
            is_show_betconfirm = Convert.ToString(dr["is_show_betconfirm"]);
            DataRow vipRow = new CDBServer().QueryRow("SELECT * FROM vip_level WHERE vip_code = @p0", Convert.ToString(dr["vip"]));
            vip = new vipClass();
            if (vipRow != null)
            {
                vip.vipCode = Convert.ToString(vipRow["vip_code"]);
                vip.vipKefu = Convert.ToString(vipRow["vip_kefu"]);
                vipName = Convert.ToString(vipRow["vip_name"]);
            }
        }

        /// <summary>
        /// 返点级别 (the odds step of the member's level)
        /// </summary>
        public double level_value()
        {
            return _level_value;
        }

        /// <summary>
        /// One column of the member's row as it is now in the database.
        /// </summary>
        public string getUserInfo(string column)
        {
            return Convert.ToString(new CDBUser().GetUserByUserId(user_id)[column]);
        }

        /// <summary>
        /// Adds money (negative: takes it) to the balance.
        /// </summary>
        public void addMoney(double money)
        {
            new CDBUser().AddMoney(user_id, money);
            user_money += money;
        }

        /// <summary>
        /// 冻结金额: the sum of the member's unsettled bets.
        /// </summary>
        public double money_dongjie()
        {
            return new CDBlottery_bet(CUser_lottery_pan.GetConnectionString(server_zone)).GetUnsettledMoney(user_id);
        }

        public void updateMoney_dongjie(double money)
        {
            new CDBUser().UpdateMoney_dongjie(user_id, money);
            bet_money = money;
        }

        /// <summary>
        /// Marks the member as online now.
        /// </summary>
        public void onlineLast()
        {
            new CDBUser().UpdateOnlineTime(user_id);
        }

        /// <summary>
        /// Ends the session: its token no longer passes CheckLoginStatus.
        /// </summary>
        public void Logout()
        {
            new CDBUser().UpdateToken(user_id, "", "");
        }
    }

    /// <summary>
    /// 会员VIP等级
    /// </summary>
    public class vipClass
    {
        public string vipCode;
        public string vipKefu;
    }
}
