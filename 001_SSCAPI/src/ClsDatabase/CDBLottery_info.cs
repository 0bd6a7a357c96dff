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

        /// <summary>
        /// 热门彩种: the latest draw of each open lottery marked is_hot, in menu order.
        /// </summary>
        public DataTable GetPopularLottery()
        {
            return Query(@"SELECT i.* FROM lottery_type t JOIN lottery_info i ON i.id =
                (SELECT id FROM lottery_info WHERE lottery_type = t.lottery_id ORDER BY open_time DESC, id DESC LIMIT 1)
                WHERE t.is_open = '是' AND t.is_hot = '是' ORDER BY t.sort, t.lottery_id");
        }
    }
}
