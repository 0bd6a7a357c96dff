/*
 * Carries sign-in input; data annotations require the user id, password, captcha and login type,
 * and enforce length ranges with Chinese failure messages.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace SSC.API.Models.ViewModel
{
    public class LoginViewModel
    {
        [Required(ErrorMessage = "用户名为必填栏位")]
        [StringLength(20, ErrorMessage = "用户名由4-20位字母或数字组成", MinimumLength = 4)]
        public string user_id { get; set; }

        [Required(ErrorMessage = "登录密码为必填栏位")]
        [DataType(DataType.Password)]
        [StringLength(20, ErrorMessage = "登录密码由6-20位字母或数字组成", MinimumLength = 6)]
        public string password { get; set; }

        [Required(ErrorMessage = "验证码为必填栏位")]
        [StringLength(5, ErrorMessage = "请输入正确验证码", MinimumLength = 5)]
        public string captcha { get; set; } = "12345";

        [Required]
        [Range(0, 2)]
        public int login_type { get; set; }// 登录类型
    }
}
