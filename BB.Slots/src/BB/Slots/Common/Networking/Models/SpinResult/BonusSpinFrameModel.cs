/*
 * Spin frame extended with bonus spin count, 64-bit winnings, bonus spin type and multiplier.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BonusSpinFrameModel : SpinFrameModel
    {
        public int BonusSpinCount;
        public long BonusSpinWinnings;
        public int BonusSpinType;
        public int BonusSpinMultiplier;
    }
}
