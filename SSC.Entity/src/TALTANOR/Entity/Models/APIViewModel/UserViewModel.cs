/*
 * Gathers a user's account data for an API response: identity, VIP details, freeze, balance and
 * available amounts as doubles, bank details, display settings and a deposit URL.
 */
namespace TALTANOR.Entity.Models.APIViewModel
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
        public double FreezePoint { get; set; }//冻结点
        public double UserMoney { get; set; }//帐户余额
        public double AvailablePoint { get; set; }//可使用点
        public string BankName { get; set; }//银行名称
        public string BankUser { get; set; }//银行真实姓名
        public string BankNumber { get; set; }//银行帐号
        /// <summary>
        /// The three Encryt fields pair by name with UserId, UserType and UserNumber, but all three
        /// are strings, even though UserType is an int.
        /// </summary>
        public string EncrytUserId { get; set; }
        public string EncrytUserType { get; set; }
        public string EncrytUserNumber { get; set; }
        public string UserPaymentType { get; set; } //会员分层类型 0：正常账户  1：收款账户
        public string UpdateTime { get; set; }
        /// <summary>
        /// These flags are strings, so whoever reads them has to parse them.
        /// </summary>
        public string IsBetAlert { get; set; }
        public string IsShowBetConfirm { get; set; }
        public string SystemDepositUrl { get; set; }
    }
}
