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
        /// 撤单资讯: "date|free cancels left".
        /// </summary>
        public void UpdateChedan(string user_id, string chedan)
        {
            Execute("UPDATE users SET chedan = @p1 WHERE user_id = @p0", user_id, chedan);
        }
    }
}
