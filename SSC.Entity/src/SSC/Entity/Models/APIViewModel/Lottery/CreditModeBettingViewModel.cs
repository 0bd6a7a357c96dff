/*
 * Request body for a credit-mode bet: the lottery name, the issue number and a required list of
 * individual bets.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SSC.Entity.Models.APIViewModel.Lottery
{
    public class CreditModeBettingViewModel
    {
        [Required(ErrorMessage = "下注内容不完整!")]
        public string lottery_name { get; set; }
        [Required(ErrorMessage = "下注内容不完整!")]
        public string issue_number { get; set; }
        [Required(ErrorMessage = "下注内容不完整!")]
        public List<GameBets> bets { get; set; }
    }
    /// <summary>
    /// GameBets uses public fields rather than properties. betCount is 1 unless a value is
    /// supplied.
    /// </summary>
    public class GameBets
    {
        public string game;
        public string contents;
        public double odds;
        public int betCount = 1;
        public double amount;
    }
}
