/*
 * Paging and date-range query parameters with snake_case names; no validation attributes are
 * applied.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace SSC.API.Models.ViewModel
{
    public class QueryModel
    {
        public string begin_date { get; set; }
        public string end_date { get; set; }
        public int current_page { get; set; }
        public int page_size { get; set; }
    }
}
