/*
 * Carries one history entry: open time, lottery id and count, as public fields.
 */
namespace TALTANOR.Entity.Models.APIViewModel
{
    public class HistoryRecordViewModel
    {
        public string open_time;
        public string lottery_id;
        public int count;
    }
}
