using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 彩种 (table lottery_type)
    /// </summary>
    public class CDBLottery_type : CDBServer
    {
        /// <summary>
        /// 开放中的彩种, in menu order.
        /// </summary>
        public DataTable GetAllOpenLottery()
        {
            return Query("SELECT * FROM lottery_type WHERE is_open = '是' ORDER BY sort, lottery_id");
        }
    }
}
