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
    }
}
