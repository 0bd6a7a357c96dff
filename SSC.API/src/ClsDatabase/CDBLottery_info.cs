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
        /// The latest count draws of one lottery opened from begin until before end, newest first.
        /// </summary>
        public DataTable QueryOpenNumberByOpenTime(int lottery_id, System.DateTime begin, System.DateTime end, int count)
        {
            return Query("SELECT * FROM lottery_info WHERE lottery_type = @p0 AND open_time >= @p1 AND open_time < @p2 ORDER BY open_time DESC, id DESC LIMIT @p3",
                lottery_id, begin.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss"), count);
        }

        /// <summary>
        /// The days (open_time, yyyy-MM-dd) of the lottery's draws in its latest 30 draw days, newest
        /// first.
        /// </summary>
        public DataTable GetBylottery_type(int lottery_id)
        {
            return Query("SELECT DISTINCT date(open_time) AS open_time FROM lottery_info WHERE lottery_type = @p0 ORDER BY open_time DESC LIMIT 30", lottery_id);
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
