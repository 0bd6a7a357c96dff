using ClsDatabase;
using mibelio.user;

namespace mibelio.services
{
    /// <summary>
    /// 会员服务: checks a session token and holds the member it belongs to.
    /// </summary>
    public class serverUser_sub
    {
        protected userClass user;

        /// <summary>
        /// True when the token is a live session; the member is then loaded for GetUser.
        /// </summary>
        public bool CheckLoginStatus(string token)
        {
            user = null;
            if (!string.IsNullOrEmpty(token))
            {
                var dr = new CDBUser().GetUserByToken(token);
                if (dr != null)
                {
                    user = new userClass(dr);
                }
            }
            return user != null;
        }

        public userClass GetUser()
        {
            return user;
        }

        /// <summary>
        /// 绑定银行卡 (开户省份, 开户城市, 开户支行, 银行, 卡号, 开户人): once bound, a card is not
        /// changed here (customer service does it). Returns {ok, message}.
        /// </summary>
        public object[] UpdateUserBank(string bank_province, string bank_city, string bank_branch, string bank_name, string bank_number, string bank_user)
        {
            if (!string.IsNullOrWhiteSpace(user.bank_name) && !string.IsNullOrWhiteSpace(user.bank_user) && !string.IsNullOrWhiteSpace(user.bank_number))
            {
                return new object[] { false, "银行卡绑定后不可修改。如需修改，请联系客服！" };
            }
            new CDBUser().UpdateBank(user.user_id, bank_province, bank_city, bank_branch, bank_name, bank_number, bank_user);
            user.bank_name = bank_name;
            user.bank_number = bank_number;
            user.bank_user = bank_user;
            return new object[] { true, "绑定成功" };
        }

        /// <summary>
        /// 修改登录密码 (both md5): the old one must be the member's. Returns {ok, message}.
        /// </summary>
        public object[] UpdateUserLoginPassword(string newpassword, string oldpassword)
        {
            var dr = new CDBUser().GetUserByUserId(user.user_id);
            if (System.Convert.ToString(dr["password"]) != oldpassword)
            {
                return new object[] { false, "原密码错误！" };
            }
            new CDBUser().UpdatePassword(user.user_id, newpassword);
            return new object[] { true, "修改成功" };
        }

        /// <summary>
        /// 修改资金密码 (both md5): the old one must be the member's fund password; a member who has
        /// never set one (bank_password empty) gives the login password as the old one. Returns
        /// {ok, message}.
        /// </summary>
        public object[] UpdateUserPassword(string newpassword, string oldpassword)
        {
            var dr = new CDBUser().GetUserByUserId(user.user_id);
            string current = System.Convert.ToString(dr["bank_password"]);
            if (current == "")
            {
                current = System.Convert.ToString(dr["password"]);
            }
            if (current != oldpassword)
            {
                return new object[] { false, "原资金密码错误！" };
            }
            new CDBUser().UpdateBankPassword(user.user_id, newpassword);
            return new object[] { true, "修改成功" };
        }

        /// <summary>
        /// 当月充值: {times, money} of the member's deposits this month, or null when there is none.
        /// </summary>
        public string[] getCountAndMoneyByMonth(string user_number)
        {
            System.DateTime now = CDBServer.GetServerCurrentTime();
            var dr = new CDBUser().GetDepositSum(user_number, new System.DateTime(now.Year, now.Month, 1));
            if (System.Convert.ToInt32(dr["times"]) == 0)
            {
                return null;
            }
            return new string[] { System.Convert.ToString(dr["times"]), System.Convert.ToString(dr["money"]) };
        }
    }
}
