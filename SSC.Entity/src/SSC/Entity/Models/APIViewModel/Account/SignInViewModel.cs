/*
 * Login request whose data annotations require a 4–20 character user ID, a 6–20 character password
 * and a login type.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.Account
{
    /// <summary>
    /// 登录
    /// </summary>
    public class SignInViewModel
    {
        [Required(ErrorMessage = "用户名为必填栏位")]
        [StringLength(20, MinimumLength = 4, ErrorMessage = "用户名由4-20位字母或数字组成")]
        public string user_id { get; set; }

        [Required(ErrorMessage = "登录密码为必填栏位")]
        [DataType(DataType.Password)]
        [StringLength(20, MinimumLength = 6, ErrorMessage = "登录密码由6-20位字母或数字组成")]
        public string password { get; set; }

        /// <summary>
        /// Range 0–2 covers the same span as the indexes of SystemEnum.LoginType.
        /// </summary>
        [Required]
        [Range(0, 2)]
        public int login_type { get; set; }
    }
}
