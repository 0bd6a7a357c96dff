/*
 * Result of a balance transfer: status, money, user balance, code and message, all as strings.
 */
namespace SSC.Entity.Models.ViewModel
{
    public class TransferBalanceModel
    {
        public string status { get; set; }
        public string money { get; set; }
        public string userMoney { get; set; }
        public string code { get; set; }

        public string msg { get; set; }



    }
}
