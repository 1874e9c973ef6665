/*
 * Holds a personal progressive frame's symbol, coin value and reel stops, plus an overlay bonus
 * given as a symbol count and a set of swapped reels.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PersonalProgressiveFrameDto : FrameDto
    {
        public int symbolId;

        public int coinValue;
        public int[] cellGroupStops;

        // Bonus (overlay)
        public int overlayBonusSymbolsCount;
        public ReelSwapDto[] overlayReels;
    }
}
