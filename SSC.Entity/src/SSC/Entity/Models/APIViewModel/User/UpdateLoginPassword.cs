/*
 * Request to change the login password, with the same rules as the fund-password form: the old
 * password is required, and the new password and its confirmation are 8–16 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.User
{
    /// <summary>
    /// 修改登录密码
    /// </summary>
    public class UpdateLoginPassword
    {
        [Required(ErrorMessage = "请输入旧密码")]
        public string old_password { get; set; }
        [Required(ErrorMessage = "请输入新密码")]
        [StringLength(16, MinimumLength = 8, ErrorMessage = "密码由8-16位字母或数字组成")]
        public string new_password { get; set; }
        /// <summary>
        /// Compare ties the confirmation to new_password and uses the default message because none
        /// is given.
        /// </summary>
        [Required(ErrorMessage = "请输入确认新密码")]
        [StringLength(16, MinimumLength = 8, ErrorMessage = "密码由8-16位字母或数字组成")]
        [Compare("new_password")]
        public string confirm_new_password { get; set; }
    }
}
