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
        /// 最新中奖注单: the latest count settled bets that won at least minReward, newest first.
        /// </summary>
        public DataTable GetTopBetWinner(int count, int minReward)
        {
            return Query("SELECT * FROM lottery_bet WHERE status = '是' AND open_number <> '' AND reward >= @p1 AND reward > 0 ORDER BY date_time DESC, id DESC LIMIT @p0", count, minReward);
        }
    }
}
