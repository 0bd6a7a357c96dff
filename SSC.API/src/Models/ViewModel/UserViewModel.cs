/*
 * Flat user profile returned to callers: identity fields, VIP details and links, point and money
 * balances, bank details, and settings held as strings.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace SSC.API.Models.ViewModel
{
    public class UserViewModel
    {
        public string UserId { get; set; }
        public int UserType { get; set; }
        public string UserNumber { get; set; }
        public string VipCode { get; set; }
        public string VipCodeImageUrl { get; set; }
        public string VipName { get; set; }
        public string VipCusServiceUrl { get; set; }
        /// <summary>
        /// Amounts are double, so sums can carry binary rounding error.
        /// </summary>
        public double FreezePoint { get; set; }
        public double UserMoney { get; set; }
        public double AvailablePoint { get; set; }
        public string BankName { get; set; }
        public string BankUser { get; set; }
        public string BankNumber { get; set; }
        /// <summary>
        /// Encryt* fields are strings even where the matching plain field, such as UserType, is an
        /// int.
        /// </summary>
        public string EncrytUserId { get; set; }
        public string EncrytUserType { get; set; }
        public string EncrytUserNumber { get; set; }
        public string UserPaymentType { get; set; }
        public string UpdateTime { get; set; }
        public string IsBetAlert { get; set; }
        public string IsShowBetConfirm { get; set; }
        public string SystemDepositUrl { get; set; }
    }
}
