/*
 * Static helpers that turn drawn lottery numbers into display labels. Each method builds and
 * returns a new DigitInfo, with a Chinese label in digit_status and, on most paths, an English key
 * in attribute. Callers usually total the open-number strings with GetSum and then pass a single
 * digit or the sum to the classifier for their game family. No state is shared between calls. A
 * few early-return paths leave attribute, or both fields, null.
 */
using System;
using System.Linq;
using SSC.Entity.Models.ViewModel;

namespace SSC.Entity.Common
{
    public class LotteryTool
    {
        /// <summary>
        /// 返回单个数字的状态
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static DigitInfo GetNumberStatus(int num)
        {
            DigitInfo obj = new DigitInfo();
            // Digits 5 and above count as big and 0–4 as small. The parity suffix is appended
            // afterwards, so 7 gives "大单". The attribute records only parity, never size.
            if (num >= 5)
            {
                obj.digit_status = "大";
            }
            else
            {
                obj.digit_status = "小";
            }
            if (num % 2 == 0)
            {
                obj.digit_status += "双";
                obj.attribute = "even";
            }
            else
            {
                obj.digit_status += "单";
                obj.attribute = "odd";
            }
            return obj;
        }

        /// <summary>
        /// 获取数组总和
        /// </summary>
        /// <param name="arr_number"></param>
        /// <returns></returns>
        public static int GetSum(string[] arr_number)
        {
            int result = 0;
            for (int i = 0; i < arr_number.Length; i++)
            {
                // Each entry goes through Convert.ToInt32, so non-numeric text throws
                // FormatException and a null entry adds 0. For example, {"3","0","9"} sums to 12,
                // and an empty array returns 0.
                result += Convert.ToInt32(arr_number[i]);
            }
            return result;
        }

        /// <summary>
        /// 求和号码单双
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static DigitInfo GetSumOddOrEvenStatus(int number)
        {
            DigitInfo obj = new DigitInfo();
            if (number % 2 == 0)
            {
                obj.attribute = "even";
                obj.digit_status = "双";
            }
            else
            {
                obj.attribute = "odd";
                obj.digit_status = "单";
            }
            return obj;
        }

        /// <summary>
        /// 号码组三组六   仅适用于3D、PL3（福彩3D，排列三）
        /// </summary>
        /// <param name="arr_number"></param>
        /// <returns></returns>
        public static DigitInfo GetGroupStatus(string[] arr_number)
        {
            DigitInfo obj = new DigitInfo();
            // Distinct compares the strings as text, so "1" and "01" count as different values.
            // Any repeat shortens the distinct array, so {"1","1","2"} (3 vs 2) and also
            // {"5","5","5"} are both classed as group three.
            string[] common_array = arr_number.Distinct().ToArray();
            if (arr_number.Length != common_array.Length)
            {
                //重复
                obj.digit_status = "组三";
                obj.attribute = "group_three";
            }
            else
            {
                //不重复
                obj.digit_status = "组六";
                obj.attribute = "group_six";
            }
            return obj;
        }

        /// <summary>
        /// 体彩总和号码状态
        /// </summary>
        /// <param name="sum"></param>
        /// <returns></returns>
        public static DigitInfo GetSumStatus(int sum, int min_sum, int max_sum)
        {
            DigitInfo obj = new DigitInfo();
            //获取差
            int difference = max_sum - min_sum;
            // A sum outside [min_sum, max_sum] returns only the error label and leaves attribute
            // null.
            if (sum < min_sum || max_sum < sum)
            {
                obj.digit_status = "开奖号码错误";
                return obj;
            }
            // For an even spread, min 3 and max 19 give difference 16 and mid = 3 + (8 − 1) = 10,
            // so 3–10 is small and 11–19 is big; the lower half has one value fewer than the upper
            // half.
            if (difference % 2 == 0)
            {
                int mid = min_sum + (difference / 2 - 1);
                if (min_sum <= sum && sum <= mid)
                {
                    obj.digit_status = "小";
                }
                else
                {
                    obj.digit_status = "大";
                }
            }
            else
            {
                // For an odd spread, min 0 and max 27 give mid = 0 + 26 / 2 = 13, so 0–13 is small
                // and 14–27 is big, two equal halves of 14 values.
                int mid = min_sum + (difference - 1) / 2;
                if (min_sum <= sum && sum <= mid)
                {
                    obj.digit_status = "小";
                }
                else
                {
                    obj.digit_status = "大";
                }
            }
            //总和是双数则为双，否则为单
            if (sum % 2 == 0)
            {
                obj.digit_status += "双";
                obj.attribute = "even";
            }
            else
            {
                obj.digit_status += "单";
                obj.attribute = "odd";
            }
            return obj;
        }

        /// <summary>
        /// 获得六合彩总和大小号码状态
        /// </summary>
        /// <param name="sum"></param>
        /// <returns></returns>
        public static DigitInfo GetHK6SumBigOrSmall(int sum)
        {
            DigitInfo obj = new DigitInfo();
            // Sums of 175 and above are big, and everything below, including zero or negative
            // values, is small. Nothing is range-checked here.
            if (sum >= 175)
            {
                obj.digit_status = "大";
                obj.attribute = "big";
            }
            else
            {
                obj.digit_status = "小";
                obj.attribute = "small";
            }
            return obj;
        }

        /// <summary>
        /// 已知规则，获得六合彩特码大小号码状态
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static DigitInfo GetHK6SpecialBigOrSmall(int number)
        {
            DigitInfo obj = new DigitInfo();
            // Only 1–49 is accepted. 49 is a tie, 25–48 is big and 1–24 is small. Out-of-range
            // input sets only the error label.
            if (number < 1 || 49 < number)
            {
                obj.digit_status = "开奖号码错误";
                return obj;
            }
            if (number == 49)
            {
                obj.digit_status = "和局";
                obj.attribute = "tie";
            }
            else if (25 <= number && number <= 48)
            {
                obj.digit_status = "大";
                obj.attribute = "big";
            }
            else
            {
                obj.digit_status = "小";
                obj.attribute = "small";
            }
            return obj;
        }

        /// <summary>
        /// 已知数组，获取快3是否三不同，二不同
        /// </summary>
        /// <param name="arr_num"></param>
        /// <returns></returns>
        public static DigitInfo GetNumberStatus(string[] arr_num)
        {
            DigitInfo obj = new DigitInfo();
            // Only the first three entries are read, and they are compared as strings. An array
            // shorter than three throws IndexOutOfRangeException, and extra entries are ignored.
            string num_one = arr_num[0];
            string num_two = arr_num[1];
            string num_three = arr_num[2];
            // All three equal is checked first, so the pairwise test below only catches exactly
            // two equal values, e.g. {"2","2","5"}.
            if (num_one == num_two && num_one == num_three)
            {
                obj.digit_status = "三同号";
                obj.attribute = "identical";
            }
            else if (num_one == num_two || num_two == num_three || num_one == num_three)
            {
                obj.digit_status = "二同号";
                obj.attribute = "two-identical";
            }
            else
            {
                obj.digit_status = "三不同号";
                obj.attribute = "different";
            }
            return obj;
        }

        /// <summary>
        /// 获取快乐8的总和属性
        /// </summary>
        /// <param name="sum"></param>
        /// <returns></returns>
        public static DigitInfo GetK8SumStatus(int sum)
        {
            DigitInfo obj = new DigitInfo();
            // Sums of 811 and above are big, and 810 and below are small. Parity is then appended
            // to the label as in the other classifiers.
            if (sum > 810)
            {
                obj.digit_status = "大";
            }
            else
            {
                obj.digit_status = "小";
            }
            if (sum % 2 == 0)
            {
                obj.digit_status += "双";
                obj.attribute = "even";
            }
            else
            {
                obj.digit_status += "单";
                obj.attribute = "odd";
            }
            return obj;
        }

        /// <summary>
        /// 根据数组下标判断龙虎
        /// </summary>
        /// <param name="open_number"></param>
        /// <param name="start_index"></param>
        /// <param name="end_index"></param>
        /// <returns></returns>
        public static DigitInfo GetDragonOrTiger(string[] open_number, int start_index, int end_index)
        {
            DigitInfo obj = new DigitInfo();
            // start_index must come before end_index. If it does not, and also when the two values
            // are equal, an empty DigitInfo with both fields null is returned.
            if (start_index >= end_index)
            {
                return obj;
            }
            int startNumber = Convert.ToInt32(open_number[start_index]);
            int endNumber = Convert.ToInt32(open_number[end_index]);
            if (startNumber == endNumber)
            {
                return obj;
            }
            else
            {
                // The higher value at the earlier index wins. With {"8","1","2","4","3"}, indexes
                // 0 and 4 give 8 > 3, which is dragon.
                if (startNumber > endNumber)
                {
                    obj.attribute = "dragon";
                    obj.digit_status = "龙";
                }
                else
                {
                    obj.attribute = "tiger";
                    obj.digit_status = "虎";
                }
            }
            return obj;
        }
    }
}
