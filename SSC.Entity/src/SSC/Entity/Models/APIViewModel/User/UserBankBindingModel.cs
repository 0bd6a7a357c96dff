using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.User
{
    /// <summary>
    /// 绑定和修改银行卡信息
    /// </summary>
    public class UserBankBindingModel
    {
        /// <summary>
        /// 开户银行
        /// </summary>
        [Required(ErrorMessage = "请选择开户银行!")]
        [RegularExpression(@"^.*银行*.$", ErrorMessage = "开户银行不正确")]
        public string bank_name { get; set; }

        /// <summary>
        /// 开户人名称
        /// </summary>
        [Required(ErrorMessage = "请输入开户人姓名!")]
        [StringLength(10, MinimumLength = 1, ErrorMessage = "开户人姓名不正确")]
        public string bank_user { get; set; }

        /// <summary>
        /// 银行卡号
        /// </summary>
        [Required(ErrorMessage = "请输入银行卡号!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "银行卡号只能由数字组成")]
        [StringLength(19, MinimumLength = 16, ErrorMessage = "银行卡号由16位或19位数字组成")]
        public string bank_number { get; set; }


        /// <summary>
        /// 确认银行卡号
        /// </summary>
        [Required(ErrorMessage = "请输入确认银行卡号!")]
        [RegularExpression(@"^[0-9]*$", ErrorMessage = "银行卡号只能由数字组成")]
        [StringLength(19, MinimumLength = 16, ErrorMessage = "确认银行卡号由16位或19位数字组成")]
        [Compare("bank_number", ErrorMessage = "两次输入银行卡号不相同")]
        public string confirm_bank_number { get; set; }
    }
}
