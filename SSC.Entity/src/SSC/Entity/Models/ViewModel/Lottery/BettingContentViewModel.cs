/*
 * One bet line with its rule, bet type, total count, unit price and content, all as strings.
 */
namespace SSC.Entity.Models.ViewModel.Lottery
{
    public class BettingContentViewModel
    {
        public string rule_id;
        public string bet_type_id;
        public string bet_total_count;
        public string unit_price;
        public string bet_content;

    }
}
