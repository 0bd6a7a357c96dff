using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 会员讯息 (table message)
    /// </summary>
    public class CDBMessage : CDBServer
    {
        /// <summary>
        /// The member's newest unread message, or null; with markRead it is then marked read.
        /// </summary>
        public DataRow getUserNewMessage(string user_id, bool markRead)
        {
            DataRow dr = QueryRow("SELECT * FROM message WHERE user_id = @p0 AND is_read = '否' ORDER BY id DESC LIMIT 1", user_id);
            if (dr != null && markRead)
            {
                Execute("UPDATE message SET is_read = '是' WHERE id = @p0", dr["id"]);
            }
            return dr;
        }

        /// <summary>
        /// 未读讯息数
        /// </summary>
        public int GetMessageCount(string user_id)
        {
            return System.Convert.ToInt32(Scalar("SELECT COUNT(*) FROM message WHERE user_id = @p0 AND is_read = '否'", user_id));
        }

        /// <summary>
        /// One page of the member's messages, newest first.
        /// </summary>
        public DataTable getUserMessages(string user_id, int page_size, int current_page)
        {
            return Query("SELECT * FROM message WHERE user_id = @p0 ORDER BY id DESC LIMIT @p1 OFFSET @p2", user_id, page_size, (current_page - 1) * page_size);
        }
    }
}
