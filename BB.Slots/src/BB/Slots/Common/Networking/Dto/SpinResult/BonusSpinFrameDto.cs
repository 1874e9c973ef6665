/*
 * Extends the spin frame with bonus spin count, type, multiplier and winnings.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class BonusSpinFrameDto : SpinFrameDto
    {
        public int bonusSpinCount;
        public long bonusSpinWinnings;
        public int bonusSpinType;
        public int bonusSpinMultiplier;
    }
}
