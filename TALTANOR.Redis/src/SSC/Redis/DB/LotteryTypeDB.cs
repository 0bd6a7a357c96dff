/*
 * Plain data classes for a lottery menu: three lists of lottery entries, each holding draw fields
 * and two statuses that pair a code with a CSS class and display text.
 */
using System;
using System.Collections.Generic;
using StackExchange.Redis;
using Newtonsoft.Json;

namespace SSC.Redis.DB
{
    /// <summary>
    /// Each list stays null until assigned.
    /// </summary>
    public class LotteryMenu {
        public List<LotteryType> SSCLottery;
        public List<LotteryType> Eleventx5Lottery;
        public List<LotteryType> F3DLottery;
    }

    public class LotteryType {
        public int lottery_id;
        public string lottery_name; 
        public string template;
        public string ExpectNumber;
        public string OpenNumber;
        /// <summary>
        /// Nothing here keeps this in step with OpenNumber.
        /// </summary>
        public string[] Arr_OpenNumber;
        public string Total;
        public BaseInfo BigorSmallStatus;   //大小
        public BaseInfo OddorEvenStatus;    //單雙

        
    }

    /// <summary>
    /// Shared shape for both status fields of LotteryType.
    /// </summary>
    public class BaseInfo {
        public string Index { get; set; }   //代號
        public string Classname { get; set; }   //css className
        public string Text { get; set; }    //顯示文字
    }



}
