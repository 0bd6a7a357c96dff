using System;
using System.Xml;
using ssc.myadmin.money;
using SSC.Entity.System;

namespace mibelio.services
{
    /// <summary>
    /// 会员资金服务: withdrawals of the signed-in member. Answers are XML:
    /// &lt;root&gt;&lt;result&gt;yes|no&lt;/result&gt;&lt;message&gt;...&lt;/message&gt;&lt;/root&gt;.
    /// </summary>
    public class serverMoney : serverUser_sub
    {
        private static readonly object moneyLock = new object();

        /// <summary>
        /// 登录: binds the member of this session token (none when the token is not live).
        /// </summary>
        public bool Login(string token)
        {
            return CheckLoginStatus(token);
        }

        /// <summary>
        /// 会员提款: checks the fund password (md5), the bound bank card and the available money
        /// (user_money − frozen), then takes the amount from user_money and records a withdraw
        /// money order. time is the request time the caller passes.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="money">提款金额</param>
        /// <param name="password">提款密码 (md5)</param>
        public string moneyGet(string time, string money, string password)
        {
            if (user == null)
            {
                return Answer("no", "请先登录！");
            }
            double txmoney;
            if (!double.TryParse(money, out txmoney) || txmoney <= 0)
            {
                return Answer("no", "提款金额不正确！");
            }
            if (string.IsNullOrEmpty(password) || password != user.getUserInfo("bank_password"))
            {
                return Answer("no", "提款密码错误！");
            }
            if (string.IsNullOrEmpty(user.bank_number))
            {
                return Answer("no", "请先绑定银行卡！");
            }
            lock (moneyLock)
            {
                double available = Convert.ToDouble(user.getUserInfo("user_money")) - user.money_dongjie();
                if (txmoney > available)
                {
                    return Answer("no", string.Format("可用余额不足，当前可提款{0}元！", Math.Round(available, 2)));
                }
                user.addMoney(-txmoney);
                orderClass order = new orderClass();
                string bz = string.Format("帐号({0})于{1}提款{2}元至{3}({4})", user.user_id, DateTime.Now, txmoney, user.bank_name, user.bank_number);
                order.add(user.is_xuxian, order.make_order_id(), Convert.ToString((int)OrderTypeEnum.withdraw), user.user_id, -txmoney,
                    Convert.ToDouble(user.getUserInfo("user_money")), "会员提款", bz, "", "是");
            }
            return Answer("yes", string.Format("提款申请成功，提款金额{0}元！", txmoney));
        }

        private static string Answer(string result, string message)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            root.AppendChild(doc.CreateElement("result")).InnerText = result;
            root.AppendChild(doc.CreateElement("message")).InnerText = message;
            return doc.OuterXml;
        }
    }
}
