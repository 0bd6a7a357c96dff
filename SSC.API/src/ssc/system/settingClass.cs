using System;
using System.Data;
using ClsDatabase;
using SSC.Entity.System;

namespace ssc.system
{
    /// <summary>
    /// 彩种设定, from the lottery_type table.
    /// </summary>
    public class settingClass
    {
        /// <summary>
        /// 彩种名称, indexed by lottery id − 1.
        /// </summary>
        public string[] lotteryNameArray;

        public settingClass()
        {
            DataTable dt = new CDBServer().Query("SELECT lottery_id, lottery_name FROM lottery_type ORDER BY lottery_id");
            lotteryNameArray = new string[dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["lottery_id"])];
            foreach (DataRow dr in dt.Rows)
            {
                lotteryNameArray[Convert.ToInt32(dr["lottery_id"]) - 1] = Convert.ToString(dr["lottery_name"]);
            }
        }

        /// <summary>
        /// A lottery's class: the LotteryTemplate value of its template.
        /// </summary>
        public static int toLotteryClass(int lottery_id)
        {
            string template = Convert.ToString(new CDBServer().Scalar("SELECT template FROM lottery_type WHERE lottery_id = @p0", lottery_id));
            switch (template)
            {
                case LotteryTemplateCode.ELEVENTX5:
                    return (int)LotteryTemplate.ElevenX5;
                case LotteryTemplateCode.F3D:
                    return (int)LotteryTemplate.F3D;
                default:
                    return (int)(LotteryTemplate)Enum.Parse(typeof(LotteryTemplate), template);
            }
        }

        /// <summary>
        /// The lottery id of a lottery code, or 0.
        /// </summary>
        public static int LotteryStringToID(string lottery_code)
        {
            return Convert.ToInt32(new CDBServer().Scalar("SELECT IFNULL(MAX(lottery_id), 0) FROM lottery_type WHERE lottery_code = @p0", lottery_code));
        }
    }
}
