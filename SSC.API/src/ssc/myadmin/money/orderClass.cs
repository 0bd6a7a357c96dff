using System;
using ClsDatabase;

namespace ssc.myadmin.money
{
    /// <summary>
    /// 资金订单 (money orders; order_type is an SSC.Entity.System.OrderTypeEnum value)
    /// </summary>
    public class orderClass
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// A new order id: the time to the millisecond and three random digits.
        /// </summary>
        public string make_order_id()
        {
            lock (random)
            {
                return DateTime.Now.ToString("yyyyMMddHHmmssfff") + random.Next(1000).ToString("000");
            }
        }

        public void add(string is_xuxian, string order_id, string order_type, string user_id, double order_money, double user_money, string money_from, string order_bz, string other_order_id, string status)
        {
            new CDBMoney_order().AddOrder(is_xuxian, order_id, order_type, user_id, order_money, user_money, money_from, order_bz, other_order_id, status);
        }
    }
}
