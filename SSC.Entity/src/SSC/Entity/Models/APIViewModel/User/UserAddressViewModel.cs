using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.User
{
    /// <summary>
    /// 绑定收件人信息
    /// </summary>
    public class UserAddressViewModel
    {
        /// <summary>
        /// 收件人
        /// </summary>
        [Required(ErrorMessage = "请输入联系人!")]
        [StringLength(20, MinimumLength = 2, ErrorMessage = "联系人名称由2-20位字数组成")]
        public string name { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [Required(ErrorMessage = "请输入手机号码!")]
        [StringLength(20, MinimumLength = 10, ErrorMessage = "手机号码不正确")]
        [RegularExpression(@"^((13[0-9])|(14[57])|(15([0-3]|[5-9]))|(18[05-9]))\d{8}$", ErrorMessage = "手机号码不正确")]
        public string phone { get; set; }

        /// <summary>
        /// 邮寄地址
        /// </summary>
        [Required(ErrorMessage = "请输入聯絡地址!")]
        [StringLength(25, MinimumLength = 6, ErrorMessage = "聯絡地址由6-25位字数组成")]
        public string address { get; set; }
    }
}
