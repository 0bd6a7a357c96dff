/*
 * Transfer request with a transfer code and an amount held as a double.
 */
namespace SSC.Entity.Models.APIViewModel.System
{
    public class TransferMoneyViewModel
    {
        public string transfer_code { get; set; }
        public double transfer_money { get; set; }

    }
}
