using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 优惠活动 (table promotion; status 是 = shown)
    /// </summary>
    public class CDBPromotion : CDBServer
    {
        /// <summary>
        /// 所有显示中的优惠活动, by sort and then newest first.
        /// </summary>
        public DataTable LoadAllPromotion()
        {
            return Query("SELECT * FROM promotion WHERE status = '是' ORDER BY sort, date_time DESC, id DESC");
        }
    }
}
