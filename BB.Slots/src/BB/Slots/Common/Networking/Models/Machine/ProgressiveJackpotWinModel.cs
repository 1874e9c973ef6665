/*
 * Reports which progressive jackpot was won and the amount won.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ProgressiveJackpotWinModel
    {
        public int JackpotId;
        public int JackpotWinningAmount;
    }
}
