using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 会员 (table users)
    /// </summary>
    public class CDBUser : CDBServer
    {
        public DataRow GetUserByUserId(string user_id)
        {
            return QueryRow("SELECT * FROM users WHERE user_id = @p0", user_id);
        }

        /// <summary>
        /// The member whose session token this is, or null.
        /// </summary>
        public DataRow GetUserByToken(string token)
        {
            return QueryRow("SELECT * FROM users WHERE token = @p0 AND token <> ''", token);
        }

        /// <summary>
        /// Adds a member with the next user number and returns that number.
        /// </summary>
        public string AddUser(string user_id, string md5_password, int user_type, string mobile, string email, string wechat, string qq, string invite_code)
        {
            return System.Convert.ToString(Scalar(
                "INSERT INTO users (user_id, password, user_type, user_number, mobile, email, wechat, qq, invite_code, register_time, update_time) " +
                "VALUES (@p0, @p1, @p2, (SELECT IFNULL(MAX(CAST(user_number AS INTEGER)), 10213) + 1 FROM users), @p3, @p4, @p5, @p6, @p7, datetime('now','localtime'), datetime('now','localtime')); " +
                "SELECT user_number FROM users WHERE user_id = @p0",
                user_id, md5_password, user_type, mobile, email, wechat, qq, invite_code));
        }

        /// <summary>
        /// Starts a session: the token replaces any earlier one, so one member has one session.
        /// </summary>
        public void UpdateToken(string user_id, string token, string login_type)
        {
            Execute("UPDATE users SET token = @p1, login_type = @p2, login_time = datetime('now','localtime') WHERE user_id = @p0", user_id, token, login_type);
        }

        public void AddMoney(string user_id, double money)
        {
            Execute("UPDATE users SET user_money = user_money + @p1 WHERE user_id = @p0", user_id, money);
        }

        public void UpdateMoney_dongjie(string user_id, double money)
        {
            Execute("UPDATE users SET money_dongjie = @p1 WHERE user_id = @p0", user_id, money);
        }

        public void UpdateOnlineTime(string user_id)
        {
            Execute("UPDATE users SET online_time = datetime('now','localtime') WHERE user_id = @p0", user_id);
        }

        /// <summary>
        /// The members referred by this member (their invite_code is its user_number) who
        /// registered from begin to end.
        /// </summary>
        public string GetUserCountByID(string user_id, System.DateTime begin, System.DateTime end)
        {
            return GetUserCntByID(user_id, begin, end);
        }

        /// <summary>
        /// All members referred by this member.
        /// </summary>
        public string GetUserCntByID(string user_id)
        {
            return System.Convert.ToString(Scalar("SELECT COUNT(*) FROM users WHERE invite_code = (SELECT user_number FROM users WHERE user_id = @p0)", user_id));
        }

        /// <summary>
        /// The members referred by this member who registered from begin to end.
        /// </summary>
        public string GetUserCntByID(string user_id, System.DateTime begin, System.DateTime end)
        {
            return System.Convert.ToString(Scalar("SELECT COUNT(*) FROM users WHERE invite_code = (SELECT user_number FROM users WHERE user_id = @p0) AND register_time BETWEEN @p1 AND @p2",
                user_id, begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss")));
        }

        /// <summary>
        /// 昵称
        /// </summary>
        public void UpdateUser_name(string user_id, string user_name)
        {
            Execute("UPDATE users SET user_name = @p1 WHERE user_id = @p0", user_id, user_name ?? "");
        }

        /// <summary>
        /// 停投弹窗开关
        /// </summary>
        public void update_user_bet_alert(string user_id, string setting)
        {
            Execute("UPDATE users SET is_bet_alert = @p1 WHERE user_id = @p0", user_id, setting);
        }

        /// <summary>
        /// 选号弹窗开关
        /// </summary>
        public void update_user_show_betconfirm(string user_id, string setting)
        {
            Execute("UPDATE users SET is_show_betconfirm = @p1 WHERE user_id = @p0", user_id, setting);
        }

        /// <summary>
        /// 绑定银行卡: the card and the province, city and branch of its account.
        /// </summary>
        public void UpdateBank(string user_id, string bank_province, string bank_city, string bank_branch, string bank_name, string bank_number, string bank_user)
        {
            Execute("UPDATE users SET bank_province = @p1, bank_city = @p2, bank_branch = @p3, bank_name = @p4, bank_number = @p5, bank_user = @p6 WHERE user_id = @p0",
                user_id, bank_province, bank_city, bank_branch, bank_name, bank_number, bank_user);
        }

        /// <summary>
        /// 登录密码 (md5)
        /// </summary>
        public void UpdatePassword(string user_id, string md5_password)
        {
            Execute("UPDATE users SET password = @p1 WHERE user_id = @p0", user_id, md5_password);
        }

        /// <summary>
        /// 资金密码 (md5)
        /// </summary>
        public void UpdateBankPassword(string user_id, string md5_password)
        {
            Execute("UPDATE users SET bank_password = @p1 WHERE user_id = @p0", user_id, md5_password);
        }

        /// <summary>
        /// The member's completed deposits (money orders of OrderTypeEnum.deposit) from begin to
        /// now: one row of times and money.
        /// </summary>
        public DataRow GetDepositSum(string user_number, System.DateTime begin)
        {
            string orders = new CDBMoney_order().MonthTables(begin, GetServerCurrentTime());
            return QueryRow("SELECT COUNT(o.id) AS times, IFNULL(SUM(o.order_money), 0) AS money FROM " + orders + " o " +
                "JOIN users u ON u.user_id = o.user_id WHERE u.user_number = @p0 AND o.order_type = @p1 AND o.status = '是' AND o.date_time >= @p2",
                user_number, (int)SSC.Entity.System.OrderTypeEnum.deposit, begin.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 撤单资讯: "date|free cancels left".
        /// </summary>
        public void UpdateChedan(string user_id, string chedan)
        {
            Execute("UPDATE users SET chedan = @p1 WHERE user_id = @p0", user_id, chedan);
        }
    }
}
