using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 开奖记录 (table lottery_info)
    /// </summary>
    public class CDBLottery_info : CDBServer
    {
        /// <summary>
        /// The latest count draws of one lottery, newest first.
        /// </summary>
        public DataTable QueryOpenNumberById(int lottery_id, int count)
        {
            return Query("SELECT * FROM lottery_info WHERE lottery_type = @p0 ORDER BY open_time DESC, id DESC LIMIT @p1", lottery_id, count);
        }
    }
}
