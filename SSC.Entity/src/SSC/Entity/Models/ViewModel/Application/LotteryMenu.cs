/*
 * Data shape for the lottery menu. LotteryMenu holds a list of templates, and each LotteryTemplate
 * groups its lotteries. LotteryType is one lottery entry, with its latest issue, the open number
 * as text and as an array, the total, and big/small and odd/even markers held in BaseInfo.
 */
using System;
using System.Collections.Generic;

namespace SSC.Entity.Models.ViewModel.Application
{
    public class LotteryMenu
    {
        public List<LotteryTemplate> lottery;
    }
    public class LotteryTemplate
    {
        //模板名称
        public string display_template_name;

        //template_name 用于状态码对比
        public string template_name;

        /// <summary>
        /// The list is typed as object, so entries are not checked at compile time and readers must
        /// cast them.
        /// </summary>
        public List<object> lottery;
    }

    /// <summary>
    /// This class shares its name with the LotteryType enum in SSC.Entity.System, so code importing
    /// both namespaces must qualify it.
    /// </summary>
    public class LotteryType
    {
        public int lottery_id;
        //彩种名称
        public string lottery_name;

        //模板名称
        public string template;

        /// <summary>
        /// 近期开号
        /// </summary>
        public string ExpectNumber;

        /// <summary>
        /// 开奖号码
        /// </summary>
        public string OpenNumber;

        /// <summary>
        /// 开奖号码数组
        /// </summary>
        public string[] Arr_OpenNumber;

        /// <summary>
        /// 总和
        /// </summary>
        public string Total;

        /// <summary>
        /// 大小号
        /// </summary>
        public BaseInfo BigorSmallStatus;
        /// <summary>
        /// 单双号
        /// </summary>
        public BaseInfo OddorEvenStatus;
    }

    /// <summary>
    /// BaseInfo holds an index, a class name and text, all as strings.
    /// </summary>
    public class BaseInfo
    {
        public string Index { get; set; }
        public string Classname { get; set; }
        public string Text { get; set; }
    }
}
