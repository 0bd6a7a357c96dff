/*
 * Request to change the fund password. The old password is only required, while the new password
 * and its confirmation must each be 8–16 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.User
{
    /// <summary>
    /// 修改资金密码
    /// </summary>
    public class UpdateBankPassword
    {
        [Required(ErrorMessage = "请输入旧资金密码")]
        public string old_password { get; set; }
        [Required(ErrorMessage = "请输入新资金密码")]
        [StringLength(16, MinimumLength = 8, ErrorMessage = "资金密码由8-16位字母或数字组成")]
        public string new_password { get; set; }
        /// <summary>
        /// Compare fails validation with its default message whenever this value differs from
        /// new_password.
        /// </summary>
        [Required(ErrorMessage = "请输入确认新密码")]
        [StringLength(16, MinimumLength = 8, ErrorMessage = "资金密码由8-16位字母或数字组成")]
        [Compare("new_password")]
        public string confirm_new_password { get; set; }
    }
}
