using System.Data;

namespace ClsDatabase
{
    /// <summary>
    /// 注单 (table lottery_bet in a server_zone's bet database). status 否 = not settled; a
    /// settled bet (是) with no open_number was cancelled.
    /// </summary>
    public class CDBlottery_bet : CDBServer
    {
        public CDBlottery_bet(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The money of the member's unsettled bets.
        /// </summary>
        public double GetUnsettledMoney(string user_id)
        {
            return System.Convert.ToDouble(Scalar("SELECT IFNULL(SUM(bet_money), 0) FROM lottery_bet WHERE user_id = @p0 AND status = '否'", user_id));
        }

        /// <summary>
        /// The member's latest five bets on one lottery, newest first.
        /// </summary>
        public DataTable loadUserLotteryBet(string user_id, string lottery_id, string lottery_pan)
        {
            return Query("SELECT * FROM lottery_bet WHERE user_id = @p0 AND lottery_type = @p1 AND lottery_pan = @p2 ORDER BY id DESC LIMIT 5", user_id, lottery_id, lottery_pan);
        }

        /// <summary>
        /// 新增注单 (unsettled, status 否).
        /// </summary>
        public void AddBet(string order_id, string user_id, int lottery_type, string expect_number, int bet_id, string bet_content, double bet_money,
            string bet_record, string bet_record_bz, int bet_mode, double odds, string lottery_pan, string open_number)
        {
            Execute("INSERT INTO lottery_bet (order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, bet_record, bet_record_bz, bet_mode, odds, lottery_pan, status, open_number, date_time) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, '否', @p12, datetime('now','localtime'))",
                order_id, user_id, lottery_type, expect_number, bet_id, bet_content, bet_money, bet_record, bet_record_bz, bet_mode, odds, lottery_pan, open_number);
        }
    }
}
