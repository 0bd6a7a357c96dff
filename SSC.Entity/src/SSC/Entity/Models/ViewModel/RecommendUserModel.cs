/*
 * Row for a referred user: the ID, registration date, deposit count and amount, and bet amount,
 * all as strings.
 */
namespace SSC.Entity.Models.ViewModel
{
    public class RecommendUserModel
    {
        public string user_id { get; set; }
        public string register_date { get; set; }
        public string deposit_times { get; set; }
        public string deposit_amount { get; set; }
        public string bet_amount { get; set; }
    }
}
