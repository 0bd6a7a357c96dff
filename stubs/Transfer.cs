// Stand-in for the AG casino and poker platforms' transfer gateway (Transfer.GetBalance,
// Transfer.Exchange), which cannot be had here. It keeps each member's platform wallets itself
// (in memory, emptied when the server restarts), reports the member's own balance for LOCAL, and
// moves money between user_money and a platform wallet for USERTOAG, USERTOPOKER, AGTOUSER and
// POKERTOUSER, refusing more than the source holds (for user_money: user_money − frozen). Each move
// writes a transfer money order. It answers the JSON TransferBalanceModel reads: status "ok" for a
// balance, empty for a transfer done; else an error status with msg.
using System;
using System.Collections.Generic;
using mibelio.user;
using Newtonsoft.Json;
using ssc.myadmin.money;
using SSC.Entity.System;

namespace mibelio.services
{
    public class Transfer
    {
        private static readonly Dictionary<string, double> wallets = new Dictionary<string, double>();

        public string GetBalance(string token, string platform_code)
        {
            userClass user = Member(token);
            if (user == null)
            {
                return Answer("error", platform_code, 0, 0, "请先登录！");
            }
            lock (wallets)
            {
                double userMoney = Convert.ToDouble(user.getUserInfo("user_money"));
                switch (platform_code)
                {
                    case "LOCAL":
                        return Answer("ok", platform_code, userMoney, userMoney, "");
                    case "AG":
                    case "POKER":
                        return Answer("ok", platform_code, Wallet(platform_code, user.user_id), userMoney, "");
                    default:
                        return Answer("error", platform_code, 0, userMoney, "平台代码不正确！");
                }
            }
        }

        public string Exchange(string token, string transfer_code, double money, string user_ip)
        {
            userClass user = Member(token);
            if (user == null)
            {
                return Answer("error", transfer_code, 0, 0, "请先登录！");
            }
            string platform;
            bool toPlatform;
            switch (transfer_code)
            {
                case "USERTOAG": platform = "AG"; toPlatform = true; break;
                case "USERTOPOKER": platform = "POKER"; toPlatform = true; break;
                case "AGTOUSER": platform = "AG"; toPlatform = false; break;
                case "POKERTOUSER": platform = "POKER"; toPlatform = false; break;
                default: return Answer("error", transfer_code, 0, user.user_money, "转换类型不正确！");
            }
            if (!(money > 0))
            {
                return Answer("error", transfer_code, 0, user.user_money, "转换金额不正确！");
            }
            lock (wallets)
            {
                double wallet = Wallet(platform, user.user_id);
                double source = toPlatform ? Convert.ToDouble(user.getUserInfo("user_money")) - user.money_dongjie() : wallet;
                if (money > source)
                {
                    return Answer("error", transfer_code, wallet, user.user_money, toPlatform ? "钱包可用余额不足！" : platform + "钱包余额不足！");
                }
                double change = toPlatform ? -money : money;
                wallets[platform + "|" + user.user_id] = wallet - change;
                user.addMoney(change);
                double userMoney = Convert.ToDouble(user.getUserInfo("user_money"));
                orderClass order = new orderClass();
                string bz = string.Format("帐号({0})于{1}{2}{3}元(IP {4})", user.user_id, DateTime.Now, toPlatform ? "转入" + platform : "从" + platform + "转出", money, user_ip);
                order.add(user.is_xuxian, order.make_order_id(), Convert.ToString((int)OrderTypeEnum.transfer), user.user_id, change, userMoney, "额度转换", bz, "", "是");
                return Answer("", transfer_code, wallet - change, userMoney, "转换成功！");
            }
        }

        private static userClass Member(string token)
        {
            serverUser_sub server = new serverUser_sub();
            server.CheckLoginStatus(token);
            return server.GetUser();
        }

        private static double Wallet(string platform, string user_id)
        {
            double money;
            return wallets.TryGetValue(platform + "|" + user_id, out money) ? money : 0;
        }

        private static string Answer(string status, string code, double money, double userMoney, string msg)
        {
            return JsonConvert.SerializeObject(new { status = status, code = code, money = Convert.ToString(money), userMoney = Convert.ToString(userMoney), msg = msg });
        }
    }
}
