/*
 * Query input for draw history: an open time, a lottery id and how many issues to fetch.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.Lottery
{
    public class HistoryRecordViewModel
    {
        //获取时间
        public string open_time;
        //彩种
        public string lottery_id;
        //期数
        public int count;
    }
}
