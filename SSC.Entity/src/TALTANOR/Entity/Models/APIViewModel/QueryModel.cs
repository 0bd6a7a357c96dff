/*
 * Holds a query's date range and paging values, with both dates kept as strings.
 */
namespace TALTANOR.Entity.Models.APIViewModel
{
    public class QueryModel
    {
        public string begin_date { get; set; }
        public string end_date { get; set; }
        public int current_page { get; set; }
        public int page_size { get; set; }
    }
}
