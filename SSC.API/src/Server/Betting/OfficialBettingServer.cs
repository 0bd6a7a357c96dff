/*
 * Places lottery bets for a user identified by a token, with one method for the PC egg flow, one
 * for HK6-template lotteries and a general one. The methods share a common order of steps. First,
 * a static per-token timestamp map rejects a bet made within 3 seconds of the last accepted one,
 * and the server time is checked against the current draw schedule. Next, the next issue number is
 * fetched, a lottery service object is logged in with the token, and the bet is submitted. Every
 * result is wrapped in a ResultObj carrying frozen money, user money and their difference. Any
 * exception becomes a generic failure result.
 */
using mibelio;
using mibelio.services;
using SSC.Entity;
using SSC.Entity.Common;
using SSC.Entity.Models.APIViewModel.Lottery;
using SSCMobile;
using SSCMobile.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using UULottery.Entity;

namespace SSC.API.Server.Betting
{
    public class OfficialBettingServer
    {
        /// <summary>
        /// The map is static and shared by all three methods, so a bet through one method throttles
        /// the same token in the others. Its values are boxed DateTime objects keyed by the token
        /// string.
        /// </summary>
        public static Hashtable htBetLastTime = Hashtable.Synchronized(new Hashtable());

        public ResultObj BetPCEGG(string token, OfficialBettingViewModel model)
        {
            ResultObj r = null;
            try
            {
                int lottery_id = Convert.ToInt32(model.lottery_id);


                #region 確認投注時間

                DateTime currentTime = ClsDatabase.CDBServer.GetServerCurrentTime();
                // The check and the update are made under one lock, so of two bets on the same
                // token arriving at once only the first passes.
                lock (htBetLastTime.SyncRoot)
                {
                    // A token not yet in the map is recorded and allowed through at once.
                    if (!htBetLastTime.ContainsKey(token))
                    {
                        htBetLastTime.Add(token, currentTime);
                    }
                    else
                    {

                        // The stored time is read back through ToString and Parse. The default
                        // format drops fractional seconds, so the measured gap can exceed the true
                        // one by up to a second.
                        DateTime lastTime = DateTime.Parse(htBetLastTime[token].ToString());
                        var totalSecond = (currentTime - lastTime).TotalSeconds;
                        // Example: with the last accepted bet at 12:00:00 and the current time at
                        // 12:00:02, the gap is 2 seconds, so the bet is rejected. The stored time
                        // is left unchanged, so rejected attempts do not extend the wait.
                        if (totalSecond < 3)
                        {
                            return new ResultObj(false, null, "您下注速度太快,请稍等下注,请返回");
                        }
                        // The timestamp is updated before the schedule check. A bet that then
                        // fails the time window or the submit step still starts a new 3-second
                        // window.
                        htBetLastTime[token] = currentTime;

                    }
                }

                mibelio.Plan.LotteryPlan plan = new mibelio.Plan.LotteryPlan(lottery_id);
                UULottery.Entity.LotterySchedule ls = plan.getCurrentLotterySchedule();
                // Both bounds are inclusive here. A bet placed exactly at StartTime passes,
                // whereas the same moment fails the strict checks in BetHK6 and Bet.
                if (currentTime >= ls.StartTime && ls.EndTime >= currentTime)
                {
                    //ok
                }
                else
                {
                    return new ResultObj(false, null, "已经过了投注时间,请返回");
                }


                #endregion

                string expect = plan.getNextExpectNumber();


                mibelio.Services.db.Lucky28ServerLottery clsservermain = new mibelio.Services.db.Lucky28ServerLottery();
                bool boolSucc;
                clsservermain.Login(token, lottery_id.ToString(), out boolSucc);
                clsservermain.GetUser().onlineLast();

                // Int32.Parse throws on a non-numeric count or amount, and the catch below turns
                // that into the generic failure result.
                r = clsservermain.bet(expect, Int32.Parse(model.bet_count), Int32.Parse(model.bet_total_money), model.bet_content);
                // Only a result of exactly "no" counts as failure. Any other value is treated as
                // success and its money fields are read.
                if (r.result.Equals("no"))
                {
                    r = new ResultObj(false, null, r.message);
                }
                else
                {
                    var money_dongjie = SystemTool.StringToDecimal(r.money_dongjie);
                    var userMoney = SystemTool.StringToDecimal(r.userMoney);
                    // The returned money is user money minus frozen money. For example, 100 and 20
                    // give 80.
                    var final_result = new { message = "您的投注订单已经提交成功，请注意系统通知，祝您游戏愉快！", dongjie_money = money_dongjie, user_money = userMoney, money = userMoney - money_dongjie };
                    r = new ResultObj(true, final_result, null);
                }

            }
            catch (Exception)
            {
                r = new ResultObj(false, null, "投注失败!!");
            }
            return r;
        }

        public ResultObj BetHK6(string token, OfficialBettingViewModel model)
        {
            ResultObj r = null;
            try
            {
                #region 确认参数
                int lottery_id = Convert.ToInt32(model.lottery_id);
                int bet_type_id = Convert.ToInt32(model.bet_type_id);
                int count = Int32.Parse(model.bet_count);
                int money = Int32.Parse(model.bet_total_money);
                string content = model.bet_content;

                // This lookup and the template test happen before throttling, so a request for a
                // non-HK6 lottery fails without touching the token's timestamp.
                Lottery_Type_Model lt = mibelio.system.Lottery_type_Cache.getById(lottery_id);
                if (lt.template != "HK6")
                {
                    return new ResultObj(false, null, "投注失败.请刷新页面,重新投注.");
                }

                #endregion
                #region 確認投注時間

                DateTime currentTime = ClsDatabase.CDBServer.GetServerCurrentTime();
                lock (htBetLastTime.SyncRoot)
                {
                    if (!htBetLastTime.ContainsKey(token))
                    {
                        htBetLastTime.Add(token, currentTime);
                    }
                    else
                    {

                        DateTime lastTime = DateTime.Parse(htBetLastTime[token].ToString());
                        var totalSecond = (currentTime - lastTime).TotalSeconds;
                        if (totalSecond < 3)
                        {
                            return new ResultObj(false, null, "您下注速度太快,请稍等下注,请返回");
                        }
                        htBetLastTime[token] = currentTime;

                    }
                }

                UULottery.Entity.LotterySchedule ls = null;
                string expect = string.Empty;
                // Only the lottery coded "5FHK6" uses its own plan. All other HK6 lotteries share
                // one schedule, and that schedule's IssueOrder is used as the issue number.
                if (lt.lottery_code == "5FHK6")
                {
                    mibelio.Plan.LotteryPlan plan = new mibelio.Plan.LotteryPlan(lottery_id);
                    ls = plan.getCurrentLotterySchedule();
                    expect = plan.getNextExpectNumber();
                }
                else
                {
                    ls = mibelio.Plan.LotteryScheduleList.getXGLHCLotterySchedule();
                    expect = Convert.ToString(ls.IssueOrder);
                }


                // Both bounds are strict, so the exact start and end instants are outside the
                // window.
                if (currentTime > ls.StartTime && ls.EndTime > currentTime)
                {
                    //ok
                }
                else
                {
                    return new ResultObj(false, null, "已经过了投注时间,请返回");
                }


                #endregion
                bool boolSucc;
                mibelio.services.LHCServerLottery LottoServerApi = new mibelio.services.LHCServerLottery();
                LottoServerApi.Login(token, Convert.ToString(lottery_id), out boolSucc);
                LottoServerApi.GetUser().onlineLast();
                r = LottoServerApi.bet(bet_type_id, expect, count, 0, money, content);
                if (r.result.Equals("no"))
                {
                    r = new ResultObj(false, null, r.message);
                }
                else
                {//投注成功.
                    decimal money_dongjie = SystemTool.StringToDecimal(r.money_dongjie);
                    decimal userMoney = SystemTool.StringToDecimal(r.userMoney);
                    var final_result = new { message = "您的投注订单已经提交成功，请注意系统通知，祝您游戏愉快！", dongjie_money = money_dongjie, user_money = userMoney, money = userMoney - money_dongjie };
                    r = new ResultObj(true, final_result, null);
                }
            }
            catch (Exception)
            {
                r = new ResultObj(false, null, "投注失败!!");
            }
            return r;
        }

        #region BLL

        /// <summary>
        /// Unlike the other two methods, this one expects bet_content to be JSON. It turns the
        /// inner bet into a pipe-delimited record, prices it from the user's level, and reads the
        /// service's XML reply.
        /// </summary>
        public ResultObj Bet(string token, OfficialBettingViewModel model)
        {
            ResultObj r = null;
            try
            {
                int lottery_id = Convert.ToInt32(model.lottery_id);



                #region 確認投注時間

                DateTime currentTime = ClsDatabase.CDBServer.GetServerCurrentTime();
                lock (htBetLastTime.SyncRoot)
                {
                    if (!htBetLastTime.ContainsKey(token))
                    {
                        htBetLastTime.Add(token, currentTime);
                    }
                    else
                    {

                        DateTime lastTime = DateTime.Parse(htBetLastTime[token].ToString());
                        var totalSecond = (currentTime - lastTime).TotalSeconds;
                        if (totalSecond < 3)
                        {
                            return new ResultObj(false, null, "您下注速度太快,请稍等下注,请返回");
                        }
                        htBetLastTime[token] = currentTime;

                    }
                }


                mibelio.Plan.LotteryPlan plan = new mibelio.Plan.LotteryPlan(lottery_id);
                UULottery.Entity.LotterySchedule ls = plan.getCurrentLotterySchedule();
                string expect = plan.getNextExpectNumber();

                // For the Hong Kong lottery id the window check is skipped, although the schedule
                // and next issue number are still fetched above.
                if (!lottery_id.Equals((int)UULottery.utils.Constants.Lottery.LotteryID.HONG_KONG_LIU_HE_CAI))
                {
                    if (currentTime > ls.StartTime && ls.EndTime > currentTime)
                    {
                        //ok
                    }
                    else
                    {
                        return new ResultObj(false, null, "已经过了投注时间,请返回!!");
                    }
                }

                #endregion

                // The inner JSON supplies rule_id, bet_content, unit_price and bet_total_count,
                // which drive the rest of this method.
                SSC.Entity.Models.ViewModel.Lottery.BettingContentViewModel bettingContent = Newtonsoft.Json.JsonConvert.DeserializeObject<SSC.Entity.Models.ViewModel.Lottery.BettingContentViewModel>(model.bet_content);
                int lotteryClassId = ssc.system.settingClass.toLotteryClass(lottery_id);
                int HomeRule_id = CMobileUtil.GetHomeRuleId(lotteryClassId, bettingContent.rule_id);

                // For every rule other than the two named ones, the inner bet text may hold only
                // digits, whitespace, '|' and ','. For example, "1,2|3" passes, while "1-2" or an
                // empty string fails.
                if (HomeRule_id != SSC.Entity.System.SSC_11X5_Home_Rule.牛牛 && HomeRule_id != SSC.Entity.System.SSC_11X5_Home_Rule.斗牛大小单双)/// 如果不是大小單雙,驗證投注號碼
                {
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^[\d\s|,]+$");
                    if (!reg.IsMatch(bettingContent.bet_content))
                    {
                        return new ResultObj(false, null, "下注号码不正确！");
                    }
                }


                #region 確認下注規則

                StringBuilder sbBetContent = new StringBuilder();
                string sResult = string.Empty;
                // Each '|'-separated segment is formatted on its own and the results are joined
                // with '-'.
                string[] bettingContent_bet = bettingContent.bet_content.Split("|".ToCharArray());

                // Rule ids of 100 and above use the second formatter. For the 11x5 class, ids 133
                // and 134 use the third instead. Those ids are tested before 100 is subtracted, so
                // 133 leaves this block as 33.
                if (HomeRule_id >= 100)
                {
                    foreach (var item in bettingContent_bet)
                    {
                        if (lotteryClassId == (int)SSC.Entity.System.LotteryTemplate.ElevenX5)
                        {
                            if ((HomeRule_id == 133) || HomeRule_id == 134)
                            {
                                sbBetContent.Append(CMobileUtil.bet_record_format3(item) + "-");
                                continue;
                            }
                        }
                        sbBetContent.Append(CMobileUtil.bet_record_format2(item) + "-");
                    }
                    // Trimming removes the trailing '-' added after the last segment. For example,
                    // segments "a" and "b" give "f(a)-f(b)".
                    sResult = sbBetContent.ToString().Trim("-".ToCharArray());

                    HomeRule_id = HomeRule_id - 100;
                }
                else
                {
                    foreach (var item in bettingContent_bet)
                    {
                        if (HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.定位胆)
                        {
                            // Segments for this rule are given a ",,,," prefix before formatting
                            // is applied.
                            sbBetContent.Append(",,,," + CMobileUtil.bet_record_format(lotteryClassId, item) + "-");
                        }
                        else if (HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.牛牛 || HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.斗牛大小单双)
                        {
                            sbBetContent.Append(item + ",");
                        }
                        else
                        {
                            sbBetContent.Append(CMobileUtil.bet_record_format(lotteryClassId, item) + "-");
                        }
                    }
                    sResult = sbBetContent.ToString().Trim("-".ToCharArray());
                }

                #endregion

                #region 処理定位膽

                // The remapping comes after formatting because the formatting branches compare
                // against the home-rule value of this id, not the bet-type value.
                if (lotteryClassId == (int)SSC.Entity.System.LotteryTemplate.SSC && HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.定位胆)
                {
                    HomeRule_id = SSC.Entity.System.SSC_11X5_Bet_Type.定位胆;
                }
                else if (lotteryClassId == (int)SSC.Entity.System.LotteryTemplate.ElevenX5 && HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.定位胆)
                {
                    HomeRule_id = SSC.Entity.System.Lottery11x5BetType.定位胆;
                }
                #endregion

                ClsDatabase.CDBlottery_setting ClsMenu = new ClsDatabase.CDBlottery_setting();
                string bet_bonus_begin = "0";
                mibelio.services.serverLottery clsservermain = new mibelio.services.serverLottery();
                bool boolSucc;
                clsservermain.Login(token, lottery_id.ToString(), out boolSucc);
                double level_value = clsservermain.GetUser().level_value();
                if (HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.牛牛 || HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.斗牛大小单双)
                {
                    var databet_name = HomeRule_id == SSC.Entity.System.SSC_11X5_Home_Rule.牛牛 ? "牛牛" : "斗牛大小单双";
                    var dt = ClsMenu.GetBonusByBetId(HomeRule_id, lotteryClassId, databet_name);
                    List<string> bonuses = new List<string>();
                    foreach (DataRow row in dt.Rows)
                    {
                        string databetname = row["bet_name"].ToString();
                        if (sResult.IndexOf(databetname) >= 0)
                        {
                            // The bonus is begin_bonus plus (level_value / 0.005) steps of
                            // bonus_distance. For example, begin 1.9, level 0.01 and distance 0.1
                            // give 1.9 + 2 × 0.1 = 2.100. Only rows whose bet_name occurs in the
                            // formatted bet text contribute.
                            var bonus = SystemTool.StringToDouble(Convert.ToString(row["begin_bonus"])) + SystemTool.StringToDouble(Convert.ToString(level_value / 0.005)) * SystemTool.StringToDouble(Convert.ToString(row["bonus_distance"]));
                            bonuses.Add(bonus.ToString("f3"));
                        }
                    }
                    bet_bonus_begin = string.Join(",", bonuses);
                }
                else
                {
                    // Rows are chosen by rule, lottery class and the user's lottery_pan. Only the
                    // first row is used, and no row means the play is rejected.
                    DataView dv = ClsMenu.GetByBet_id(HomeRule_id, lotteryClassId, clsservermain.GetUser().lottery_pan);
                    if (dv.Table.Rows.Count <= 0)
                    {
                        return new ResultObj(false, null, "玩法不正确.");
                    }
                    DataRowView model_temp = dv[0];
                    double begin_bonus = Double.Parse(model_temp["begin_bonus"].ToString());
                    double bonus_distance = Double.Parse(model_temp["bonus_distance"].ToString());
                    double this_round_bonus = begin_bonus + level_value / 0.005 * bonus_distance;
                    bet_bonus_begin = this_round_bonus.ToString("f3");
                }

                double unit_price = Double.Parse(bettingContent.unit_price);
                // The total is computed from the inner JSON as unit price times count. For
                // example, 2 × 5 gives 10.
                double bet_total_money = unit_price * Double.Parse(bettingContent.bet_total_count);

                // Example: lottery 5, rule 7, bonus "1.950", unit 2, total 10 and content "1,2"
                // give "5|7|1.950-0|2|10|1,2".
                string bet_record = string.Format("{0}|{1}|{2}-{3}|{4}|{5}|{6}", lottery_id, HomeRule_id, bet_bonus_begin, 0, unit_price, bet_total_money, sResult);

                string xml = clsservermain.saveBet(expect, bet_record);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
                // If the reply lacks a result, message or money element, Item(0) is null and the
                // resulting exception ends in the generic failure below.
                if (doc.GetElementsByTagName("result").Item(0).InnerText == "no")
                {
                    //不成功
                    if (doc.GetElementsByTagName("message").Item(0).InnerText != "")
                    {
                        string str_message = doc.GetElementsByTagName("message").Item(0).InnerText;
                        r = new ResultObj(false, null, str_message);
                    }
                    else
                    {
                        r = new ResultObj(false, null, "投注失败!!");
                    }
                    return r;
                }

                //成功

                var message = "您的投注订单已经提交成功，请注意系统通知，祝您游戏愉快！";
                // For the Hong Kong lottery, the success text is replaced by the user's newest
                // message, as id, title and content joined with '&', whenever such a message
                // exists.
                if (lottery_id.Equals((int)UULottery.utils.Constants.Lottery.LotteryID.HONG_KONG_LIU_HE_CAI))
                {
                    ClsDatabase.CDBMessage mess = new ClsDatabase.CDBMessage();
                    System.Data.DataRow row = mess.getUserNewMessage(clsservermain.GetUser().user_id, true);
                    if (row != null)
                    {
                        message = row["id"].ToString() + "&" + row["message_title"].ToString() + "&" + row["message_content"].ToString();
                    }
                }

                var money_dongjie = SSC.Entity.Common.SystemTool.StringToDecimal(doc.GetElementsByTagName("money_dongjie").Item(0).InnerText);
                var userMoney = SSC.Entity.Common.SystemTool.StringToDecimal(doc.GetElementsByTagName("user_money").Item(0).InnerText);
                var final_result = new { message = message, dongjie_money = money_dongjie, user_money = userMoney, money = userMoney - money_dongjie };
                r = new ResultObj(true, final_result, null);

            }
            catch (Exception)
            {
                // The catch also covers malformed bet JSON, unparsable prices and XML load errors,
                // all of which report the same generic failure.
                r = new ResultObj(false, null, "投注失败!!");

            }
            return r;
        }
        #endregion
    }
}
