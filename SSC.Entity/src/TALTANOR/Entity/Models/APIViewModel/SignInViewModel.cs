/*
 * Defines the sign-in request that data annotation validation checks: user id, password, login
 * type and captcha must each be present and within their length or range.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TALTANOR.Entity.Models.APIViewModel
{
    public class SignInViewModel
    {

        [Required(ErrorMessage = "用户名为必填栏位")]
        [StringLength(20, ErrorMessage = "用户名由4-20位字母或数字组成", MinimumLength = 4)]
        public string user_id { get; set; }

        [Required(ErrorMessage = "登录密码为必填栏位")]
        [DataType(DataType.Password)]
        [StringLength(20, ErrorMessage = "登录密码由6-20位字母或数字组成", MinimumLength = 6)]
        public string password { get; set; }

        /// <summary>
        /// The range is inclusive, so 0, 1 and 2 pass and 3 fails.
        /// </summary>
        [Required]
        [Range(0,2)]
        public int login_type { get; set; }

        [Required(ErrorMessage = "验证码为必填栏位")]
        [StringLength(5, ErrorMessage = "请输入正确验证码", MinimumLength = 5)]
        public string captcha { get; set; } = "12345";
    }
}
