/*
 * Filter for order queries by lottery, status and date range. Paging defaults to page 1 with 15
 * rows, and dates stay as strings.
 */
namespace SSC.Entity.Models.APIViewModel.Order
{
    public class OrderQueryViewModel
    {
        public string lottery_id { get; set; }
        public string order_status { get; set; }
        public string begin_date { get; set; }
        public string end_date { get; set; }
        public int current_page { get; set; } = 1;
        public int page_size { get; set; } = 15;
    }
}
