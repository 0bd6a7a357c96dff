using System.Collections.Generic;

namespace mibelio.Services.db.Model
{
    /// <summary>
    /// 信用盘注单: the bets of one issue (drawNumber) of one lottery.
    /// </summary>
    public class Game_bet
    {
        public int lottery_id;
        /// <summary>
        /// lottery_code
        /// </summary>
        public string lottery;
        public string drawNumber;
        public List<Game_bets> bets;
    }

    /// <summary>
    /// One credit item: the play game (its bet_id), the contents chosen, the odds the client saw,
    /// amount a bet and betCount bets.
    /// </summary>
    public class Game_bets
    {
        public string game;
        public string contents;
        public double odds;
        public double amount;
        public int betCount;
    }
}
