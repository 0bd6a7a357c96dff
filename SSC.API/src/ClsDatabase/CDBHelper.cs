using System;
using System.Collections.Generic;
using System.Data;
using SSC.Entity.Models.ViewModel;

namespace ClsDatabase
{
    /// <summary>
    /// 彩票页面共用查询
    /// </summary>
    public class CDBHelper : CDBServer
    {
        /// <summary>
        /// The latest count draws of one lottery, newest first.
        /// </summary>
        public List<LotteryInfo> GetLottery_Info(int lottery_id, int count)
        {
            return ToLotteryInfo(new CDBLottery_info().QueryOpenNumberById(lottery_id, count));
        }

        /// <summary>
        /// Draw rows of lottery_info (with lottery_name where the query joins it) as LotteryInfo.
        /// </summary>
        public static List<LotteryInfo> ToLotteryInfo(DataTable dt)
        {
            List<LotteryInfo> list = new List<LotteryInfo>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(new LotteryInfo()
                {
                    id = Convert.ToString(dr["id"]),
                    lottery_name = dt.Columns.Contains("lottery_name") ? Convert.ToString(dr["lottery_name"]) : null,
                    lottery_type = Convert.ToString(dr["lottery_type"]),
                    expect_number = Convert.ToString(dr["expect_number"]),
                    open_number = Convert.ToString(dr["open_number"]),
                    open_time = Convert.ToString(dr["open_time"])
                });
            }
            return list;
        }

        /// <summary>
        /// 玩法面板: the plays of a lottery class for the member's pan, grouped by panel in the order
        /// of lottery_setting, each with the odds of the member's level (level_value, the odds step
        /// of user_type): begin_bonus + level_value / 0.005 × bonus_distance.
        /// </summary>
        public List<object> GetBetTypePanels(string user_type, double level_value, string lottery_pan, int lottery_class)
        {
            List<object> panels = new List<object>();
            Dictionary<string, List<object>> bets = new Dictionary<string, List<object>>();
            foreach (DataRow dr in new CDBlottery_setting().GetBonusByLottery_class(lottery_class, lottery_pan).Table.Rows)
            {
                string panel = Convert.ToString(dr["panel"]);
                if (!bets.ContainsKey(panel))
                {
                    bets[panel] = new List<object>();
                    panels.Add(new { panel_name = panel, bet_type_list = bets[panel] });
                }
                double odds = Math.Round(Convert.ToDouble(dr["begin_bonus"]) + level_value / 0.005 * Convert.ToDouble(dr["bonus_distance"]), 3);
                bets[panel].Add(new { bet_id = Convert.ToInt32(dr["bet_id"]), bet_name = Convert.ToString(dr["bet_name"]), odds = odds });
            }
            return panels;
        }
    }
}
