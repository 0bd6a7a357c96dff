/*
 * Binds and validates a new-account request through data-annotation attributes, each failure
 * reporting a Chinese message. Only user_id, password and password_confirm are Required, so the
 * contact fields are checked only when they are supplied.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace SSC.API.Models.ViewModel
{
    public class AccountCreateUserViewModel
    {
        [Required]
        [StringLength(20, ErrorMessage = "用户名由4-20位字母或数字组成", MinimumLength = 4)]
        [RegularExpression("^[a-zA-Z0-9]{4,20}$", ErrorMessage = "用户名不正确，由4-20位字母或数字组成")]
        public string user_id { get; set; }

        [Required]
        [StringLength(20, ErrorMessage = "登录密码由6-20位字母或数字组成", MinimumLength = 6)]
        [RegularExpression("^[a-zA-Z0-9]{6,20}$", ErrorMessage = "密码不正确，由6-20位字母或数字组成")]
        public string password { get; set; }

        [Required]
        [StringLength(20, ErrorMessage = "确认密码由6-20位字母或数字组成", MinimumLength = 6)]
        [Compare("password", ErrorMessage = "两次密码不一致")]
        public string password_confirm { get; set; }

        /// <summary>
        /// Accepts 11 digits: a 13x, 145, 147, 15x (except 154), 180 or 185-189 prefix followed by
        /// eight digits, for example 13812345678.
        /// </summary>
        [RegularExpression("^((13[0-9])|(14[57])|(15([0-3]|[5-9]))|(18[05-9]))\\d{8}$", ErrorMessage = "手机号码不正确")]
        public string mobile { get; set; }

        [RegularExpression(@"^([A-Za-z0-9_\-\.])+\@([A-Za-z0-9_\-\.])+\.([A-Za-z]{2,4})$", ErrorMessage = "邮箱地址格式不正确")]
        public string email { get; set; }

        /// <summary>
        /// A leading letter plus 5 to 19 more characters gives the 6-20 total length.
        /// </summary>
        [RegularExpression("^[a-zA-Z][-_a-zA-Z0-9]{5,19}$", ErrorMessage = "微信号码不正确，以字母开头，由6-20位字母，数字，减号，下划线组成")]
        public string wechat { get; set; }

        [RegularExpression("^[1-9][0-9]{4,10}$", ErrorMessage = "QQ号码不正确")]
        public string QQ { get; set; }

        [StringLength(6, ErrorMessage = "请输入验证码")]
        public string captcha { get; set; }

        /// <summary>
        /// This default is used when the request omits invite_code.
        /// </summary>
        [StringLength(12, ErrorMessage = "请输入邀请码")]
        public string invite_code { get; set; } = "10214";
    }
}
