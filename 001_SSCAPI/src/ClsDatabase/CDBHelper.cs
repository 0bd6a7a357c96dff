using System;
using System.Collections.Generic;
using System.Data;
using SSC.Entity.Models.ViewModel;

namespace ClsDatabase
{
    /// <summary>
    /// 彩票页面共用查询
    /// </summary>
    public class CDBHelper : CDBServer
    {
        /// <summary>
        /// The latest count draws of one lottery, newest first.
        /// </summary>
        public List<LotteryInfo> GetLottery_Info(int lottery_id, int count)
        {
            List<LotteryInfo> list = new List<LotteryInfo>();
            foreach (DataRow dr in new CDBLottery_info().QueryOpenNumberById(lottery_id, count).Rows)
            {
                list.Add(new LotteryInfo()
                {
                    id = Convert.ToString(dr["id"]),
                    lottery_type = Convert.ToString(dr["lottery_type"]),
                    expect_number = Convert.ToString(dr["expect_number"]),
                    open_number = Convert.ToString(dr["open_number"]),
                    open_time = Convert.ToString(dr["open_time"])
                });
            }
            return list;
        }
    }
}
