/*
 * Describes one bet sent to the lottery API, covering bet type, lottery and rule ids, bet count,
 * unit and total money, and the bet content. DataAnnotations attributes check each field, and each
 * error message carries its own numeric code.
 */
using System.ComponentModel.DataAnnotations;

namespace TALTANOR.Entity.Models.APIViewModel.Lottery
{
    /// <summary>
    /// Digit-only values are matched against ^[0-9]*$, which also accepts empty text, so only
    /// Required rejects an empty lottery_id or bet_count. rule_id may be null or empty, and neither
    /// money field is format-checked here.
    /// </summary>
    public class BettingViewModel
    {
        /// <summary>
        /// 下注类型
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:01!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:11!")]
        public int bet_type { get; set; }
        /// <summary>
        /// 开奖ID
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:02!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:12!")]
        public string lottery_id { get; set; }
        /// <summary>
        /// 开奖规则
        /// </summary>
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:13!")]
        public string rule_id { get; set; }
        /// <summary>
        /// 下注注数
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:04!")]
        [RegularExpression("^[0-9]*$", ErrorMessage = "下注内容不正确。错误代码:14!")]
        public string bet_count { get; set; }
        /// <summary>
        /// 下注类型，单注价格
        /// </summary>
        public string bet_unit_money { get; set; }
        /// <summary>
        /// 单项下注总金额
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:06!")]
        public string bet_total_money { get; set; }
        /// <summary>
        /// 下注内容
        /// </summary>
        [Required(ErrorMessage = "下注内容不完整。错误代码:07!")]
        public string bet_content { get; set; }
    }
}
