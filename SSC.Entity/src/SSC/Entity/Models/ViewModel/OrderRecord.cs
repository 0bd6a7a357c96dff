/*
 * Flat row for an order listing. Most values are strings; lottery_id and bet_mode are ints, and
 * bet_unit_price and win_amount are decimal.
 */
namespace SSC.Entity.Models.ViewModel
{
    public class OrderRecord
    {
        public string user_name;
        public string order_id;
        public string issue_number;
        public int lottery_id;
        public string lottery_name;
        public string rule_id;
        public string rule_name;
        public string insert_date;
        public int bet_mode;
        public string bet_mode_name;
        public decimal bet_unit_price;
        public string order_status;
        public string open_number;
        public string bet_amount;
        public string unit_payment_price;
        public string return_point;
        public string bet_count;
        public string bet_number;
        public decimal win_amount;
    }
}
