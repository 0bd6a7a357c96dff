/*
 * Withdrawal request with a flag, an amount and a withdrawal password, all as unvalidated strings.
 */
namespace SSC.Entity.Models.APIViewModel.System
{
    public class WithdrawViewModel
    {
        public string flag { get; set; }
        public string withdraw_amount { get; set; }
        public string withdraw_password { get; set; }
    }
}
