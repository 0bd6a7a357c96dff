/*
 * Date range and paging inputs for a profit-and-loss query, with the dates held as strings.
 */
namespace SSC.API.Models
{
    public class UserProfitLossViewModel
    {
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }
}
