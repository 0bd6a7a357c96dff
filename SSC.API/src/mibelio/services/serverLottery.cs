using System;
using System.Data;
using System.Security;
using ClsDatabase;
using mibelio.Plan;
using mibelio.SLApi;
using SSC.Entity.Common;
using SSC.Entity.System;
using ssc.myadmin.money;
using ssc.system;
using UULottery.Entity;

namespace mibelio.services
{
    /// <summary>
    /// 下注服务 (官方盘), and the base of the other betting engines: the member signs in with the
    /// session token for one lottery; a bet is checked against the current issue and the member's
    /// available money (user_money − money_dongjie()), written unsettled (status 否, so its money
    /// is frozen) into the lottery_bet table of the member's server_zone with the bet record
    /// "lottery_id|rule|bonus-0|unit|total|content", and answered with the frozen money and the
    /// balance. 秒秒彩 draws at the bet: its issue number is the bet's time (yyyyMMddHHmmss) and
    /// its open number is drawn then.
    /// </summary>
    public class serverLottery : serverUser_sub
    {
        private static readonly Random random = new Random();
        protected int lottery_id;
        protected int lottery_class;
        private string issue;
        private string open_number;

        public void Login(string token, string lottery_id, out bool succ)
        {
            succ = CheckLoginStatus(token);
            this.lottery_id = Convert.ToInt32(lottery_id);
            this.lottery_class = settingClass.toLotteryClass(this.lottery_id);
        }

        /// <summary>
        /// 官方盘下注 of one bet record; the answer is XML with result (yes/no), message,
        /// money_dongjie and user_money.
        /// </summary>
        public string saveBet(string expect, string bet_record)
        {
            string[] record = bet_record.Split('|');
            int bet_id = Convert.ToInt32(record[1]);
            double total = SystemTool.StringToDouble(record[4]);
            DataView dv = new CDBlottery_setting().GetByBet_id(bet_id, lottery_class, user.lottery_pan);
            string refused = dv.Count == 0 ? "玩法不正确." : CheckBet(expect, total, record[5]);
            ResultObj r = refused != null ? new ResultObj(false, null, refused) : null;
            if (r == null)
            {
                AddBet(bet_id, Convert.ToString(dv[0]["bet_name"]), total, bet_record, "", 1, SystemTool.StringToDouble(record[2].Split('-', ',')[0]));
                r = Answer();
            }
            return string.Format("<root><result>{0}</result><message>{1}</message><money_dongjie>{2}</money_dongjie><user_money>{3}</user_money></root>",
                r.result, SecurityElement.Escape(r.message), r.money_dongjie, r.userMoney);
        }

        /// <summary>
        /// Why the bet may not be placed (the content, the amount, the issue, the available money),
        /// or null; then the issue (and for 秒秒彩 the draw) of its rows is set.
        /// </summary>
        protected string CheckBet(string expect, double total, string content)
        {
            if (string.IsNullOrWhiteSpace(content) || content.Contains("|"))
            {
                return "下注号码不正确！";
            }
            if (!(total > 0))
            {
                return "投注金额不正确!";
            }
            if (lottery_id != (int)LotteryType.MMC)
            {
                LotterySchedule ls = new LotteryPlan(lottery_id).getCurrentLotterySchedule();
                if (ls == null || ls.Expect_number != expect)
                {
                    return "投注失败,期号错误,请返回等待下一期!";
                }
            }
            if (user.user_money - user.money_dongjie() < total)
            {
                return "您的可用余额不足,请充值后再投注!";
            }
            issue = expect;
            open_number = "";
            if (lottery_id == (int)LotteryType.MMC)
            {
                issue = CDBServer.GetServerCurrentTime().ToString("yyyyMMddHHmmss");
                lock (random)
                {
                    open_number = string.Format("{0},{1},{2},{3},{4}", random.Next(10), random.Next(10), random.Next(10), random.Next(10), random.Next(10));
                }
            }
            return null;
        }

        /// <summary>
        /// The member's odds of a play (or play item): begin_bonus + level_value / 0.005 × bonus_distance.
        /// </summary>
        protected double Bonus(DataRow dr)
        {
            return Math.Round(Convert.ToDouble(dr["begin_bonus"]) + user.level_value() / 0.005 * Convert.ToDouble(dr["bonus_distance"]), 3);
        }

        /// <summary>
        /// 写入注单 (after CheckBet); returns its order id.
        /// </summary>
        protected string AddBet(int bet_id, string bet_name, double money, string bet_record, string bet_record_bz, int bet_mode, double odds)
        {
            string order_id = new orderClass().make_order_id();
            new CDBlottery_bet(CUser_lottery_pan.GetConnectionString(user.server_zone)).AddBet(order_id, user.user_id, lottery_id, issue, bet_id, bet_name,
                money, bet_record, bet_record_bz, bet_mode, odds, user.lottery_pan, open_number);
            return order_id;
        }

        /// <summary>
        /// Freezes the member's unsettled bets and answers the frozen money and the balance.
        /// </summary>
        protected ResultObj Answer()
        {
            double dongjie = user.money_dongjie();
            user.updateMoney_dongjie(dongjie);
            return new ResultObj(true, null, "") { money_dongjie = Convert.ToString(dongjie), userMoney = Convert.ToString(user.user_money) };
        }
    }
}
