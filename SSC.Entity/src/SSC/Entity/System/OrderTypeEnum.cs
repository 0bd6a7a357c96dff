/*
 * Lists the kinds of order with fixed numeric codes. Each member carries a Display attribute whose
 * Name supplies its label.
 */
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.System
{
    /// <summary>
    /// 类型
    /// </summary>
    public enum OrderTypeEnum
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 of this enum matches no named member.
        /// </summary>
        [Display(Name = "取现订单")]
        withdraw = 1,
        [Display(Name = "投注结算订单")]
        bet_settle = 2,
        [Display(Name = "下级返点")]
        subordinate_return_point = 3,
        [Display(Name = "虚拟充值")]
        virtual_deposit = 4,
        [Display(Name = "撤销投注")]
        cancel_order = 5,
        [Display(Name = "真实充值")]
        deposit = 6,
        [Display(Name = "人工增减")]
        bonus_gift = 7,
        [Display(Name = "下级工资")]
        subordinate_gift = 8,
        [Display(Name = "转账余额")]
        transfer = 9,
        [Display(Name = "代理返点")]
        agent_bonus = 10
    }
}
