/*
 * Paging and date-range filter for money records, which defaults to page 1 with 15 rows.
 */
namespace SSC.Entity.Models.APIViewModel.Money
{
    public class MoneyQueryViewModel
    {
        public string begin_date { get; set; }
        public string end_date { get; set; }
        public int current_page { get; set; } = 1;
        public int page_size { get; set; } = 15;

    }
}
