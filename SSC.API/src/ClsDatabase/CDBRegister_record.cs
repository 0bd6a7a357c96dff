/*
 * Reads and writes members' mailing records in table register_record through the CDBServer
 * helpers. addRegisterRecord inserts a new row, while updateRegisterRecord only changes a row that
 * exists, so it changes nothing for a member without a record.
 */
using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 收件登记 (table register_record): one mailing record a member (收件人, 联系电话, 邮寄地址,
    /// 邮编, 邮箱, 备注).
    /// </summary>
    public class CDBRegister_record : CDBServer
    {
        /// <summary>
        /// The member's record, or null.
        /// </summary>
        public DataRow loadRegisterRecord4UserId(string user_id)
        {
            // QueryRow returns only the first row, so when several rows share a user_id the others
            // are not seen.
            return QueryRow("SELECT * FROM register_record WHERE user_id = @p0", user_id);
        }

        public void addRegisterRecord(string name, string phone, string address, string postcode, string email, string user_id, string remark)
        {
            // date_time is set only here, on insert; update_time is set both here and on update.
            Execute("INSERT INTO register_record (user_id, name, phone, address, postcode, email, remark, date_time, update_time) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, datetime('now','localtime'), datetime('now','localtime'))",
                user_id, name, phone, address, postcode, email, remark);
        }

        public void updateRegisterRecord(string name, string phone, string address, string postcode, string email, string user_id, string remark)
        {
            // user_id is passed first, so it binds to @p0 although it is the sixth method
            // parameter; Execute's affected-row count is dropped.
            Execute("UPDATE register_record SET name = @p1, phone = @p2, address = @p3, postcode = @p4, email = @p5, remark = @p6, " +
                "update_time = datetime('now','localtime') WHERE user_id = @p0",
                user_id, name, phone, address, postcode, email, remark);
        }
    }
}
