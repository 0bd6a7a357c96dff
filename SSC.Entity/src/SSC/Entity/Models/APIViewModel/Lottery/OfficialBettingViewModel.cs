/*
 * Request body for an official-mode bet. Every value arrives as a string, and parsing the amounts
 * is left to the caller.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.Lottery
{
    /// <summary>
    /// 彩票投注
    /// </summary>
    public class OfficialBettingViewModel
    {
        /// <summary>
        /// The digits-only pattern also matches an empty string, so Required is what keeps
        /// lottery_id and bet_count non-empty.
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:02!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:12!")]
        public string lottery_id { get; set; }

        /// <summary>
        /// rule_id has no Required attribute, so it may be absent; when it is present it must
        /// contain digits only.
        /// </summary>
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:13!")]
        public string rule_id { get; set; }

        [Required(ErrorMessage = "下注内容不完整。错误代码:04!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:14!")]
        public string bet_count { get; set; }

        /// <summary>
        /// bet_unit_money carries no validation, unlike bet_total_money, which is at least
        /// required.
        /// </summary>
        public string bet_unit_money { get; set; }

        [Required(ErrorMessage = "下注内容不完整。错误代码:06!")]
        public string bet_total_money { get; set; }

        [Required(ErrorMessage = "下注内容不完整。错误代码:07!")]
        public string bet_content { get; set; }

        /// <summary>
        /// 玩法ID (lottery_setting bet_id); 六合彩 bets need it.
        /// </summary>
        public string bet_type_id { get; set; }
    }
}
