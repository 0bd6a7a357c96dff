/*
 * Draw history rows. Record holds the issue, the open number and a per-digit list typed as object.
 * Each game family's subclass adds a sum and the DigitInfo results that LotteryTool's classifiers
 * produce. DigitInfo pairs a display label with an attribute key.
 */
using System.Collections.Generic;

namespace SSC.Entity.Models.ViewModel
{
    public class Record
    {
        public string issue_number { get; set; }

        public string open_number { get; set; }

        /// <summary>
        /// This is a public field rather than a property, and its entries are untyped, so readers
        /// must cast them.
        /// </summary>
        public List<object> digit_info;
    }

    public class SSCRecord : Record
    {
    }

    public class ElevenFiveRecord : Record
    {
        public int sum;
    }

    public class FC3DRecord : Record
    {
        public int sum;
        public DigitInfo sum_status;
        public DigitInfo group_status;
    }

    /// <summary>
    /// The sum fields fit GetSumOddOrEvenStatus and GetHK6SumBigOrSmall, and the special-number
    /// fields fit GetHK6SpecialBigOrSmall's 1–49 rule.
    /// </summary>
    public class HK6Record : Record
    {
        public int sum;
        public DigitInfo sum_odd_or_even;
        public DigitInfo sum_big_or_small;
        public DigitInfo special_odd_or_even;
        public DigitInfo special_big_or_small;

    }

    /// <summary>
    /// number_status fits the three-way result of the string-array GetNumberStatus overload.
    /// </summary>
    public class K3Recored : Record
    {
        public int sum;
        public DigitInfo sum_status;
        public DigitInfo number_status;
    }

    public class K8Record : Record
    {
        public int sum;
        public DigitInfo sum_status;
    }

    public class PK10Record : Record
    {
        public int sum;
        public DigitInfo sum_status;
    }


    /// <summary>
    /// Either field can be null when a LotteryTool method returns early, for example on an
    /// out-of-range number or an equal dragon/tiger pair.
    /// </summary>
    public class DigitInfo
    {
        public string digit_status { get; set; }
        public string attribute { get; set; }
    }



}
