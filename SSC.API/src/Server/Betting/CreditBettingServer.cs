/*
 * Turns a credit-mode bet request into the game server's bet model and places it only after two
 * checks: the requested issue must be the current one, and the current time must lie strictly
 * inside that issue's betting window. On success the reply carries the frozen money, the balance,
 * the available balance and the ids and odds the server returned. A refusal from the server passes
 * its message straight through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mibelio.services;
using mibelio;
using mibelio.Services.db;
using mibelio.Plan;
using mibelio.Services.db.Model;
using SSC.Entity.Models;
using SSC.Entity.Models.APIViewModel.Lottery;
using SSC.Entity.Common;
using ssc.system;
using ClsDatabase;

namespace SSC.API.Server.Betting
{
    public class CreditBettingServer
    {
        public static Hashtable htBetLastTime = Hashtable.Synchronized(new Hashtable());
         
        /// <summary>
        /// Each incoming bet line is copied field by field into a Game_bets entry. The checks then
        /// run in a fixed order: issue number, then time window, then the server bet call. The bet
        /// is placed only if both checks pass.
        /// </summary>
        public ResultObj Betting(string token, CreditModeBettingViewModel model)
        {
            //获取当前彩种ID
            int lottery_id = settingClass.LotteryStringToID(model.lottery_name);

            var bet = new mibelio.Services.db.Model.Game_bet();
            bet.lottery_id = lottery_id;
            bet.lottery = model.lottery_name;
            bet.drawNumber = model.issue_number;

            var gamebets = new List<mibelio.Services.db.Model.Game_bets>();
            foreach (GameBets gb in model.bets)
            {
                var bets = new mibelio.Services.db.Model.Game_bets();
                bets.game = gb.game;
                bets.contents = gb.contents;
                bets.odds = gb.odds;
                bets.amount = gb.amount;
                bets.betCount = gb.betCount;
                gamebets.Add(bets);
            }
            bet.bets = gamebets;

            GameServerLottery server = new GameServerLottery();
            bool boolSucc = false;

            // The session is opened with the token and lottery id before any user or schedule data
            // is read.
            server.Login(token, lottery_id.ToString(), out boolSucc);
            server.GetUser().onlineLast();
            //读取当期开奖讯息
            LotteryPlan plan = new LotteryPlan(lottery_id);
            UULottery.Entity.LotterySchedule lotteryschedule = plan.getCurrentLotterySchedule();
            // This rejects any issue other than the one the plan reports as current, for example a
            // page still submitting the previous issue.
            if (!lotteryschedule.Expect_number.Equals(model.issue_number))
            {
                return new ResultObj(false, null, "投注失败,期号错误,请返回等待下一期,104!");
            }

            DateTime cur = CDBServer.GetServerCurrentTime();
            //过了开号时间
            if (cur <= lotteryschedule.StartTime || lotteryschedule.EndTime <= cur)
            {
                return new ResultObj(false, null, "已经过了投注时间,请返回!!");
            }

            ResultObj robj = server.bet(bet);
            ResultObj _robj = null;
            // Refusal is signalled by the result string "no". Any other value is treated as
            // success.
            if (robj.result.Equals("no"))
            {
                _robj = new ResultObj(false, null, robj.message);
            }
            else
            {
                List<object> ids = new List<object>();
                foreach (string str in robj.ids)
                {
                    ids.Add(str);
                }

                List<object> odds = new List<object>();
                foreach (double db in robj.odds)
                {
                    odds.Add(db);
                }

                // The money values arrive as strings. For example, userMoney "100" and
                // money_dongjie "30" give available_money 70.
                decimal money_dongjie = SystemTool.StringToDecimal(robj.money_dongjie);
                decimal userMoney = SystemTool.StringToDecimal(robj.userMoney);

                var bettingresult = new { freeze_money = money_dongjie, user_money = userMoney, available_money = userMoney - money_dongjie, ids = ids, odds = odds };
                _robj = new ResultObj(true, bettingresult, null);
            }

            return _robj;
        }

    }
}
