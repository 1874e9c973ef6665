/*
 * Pairs a jackpot id with its winning amount, held as an int.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ProgressiveJackpotDto
    {
        public int jackpotId;
        public int jackpotWinningAmount;
    }
}
