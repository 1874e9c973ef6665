/*
 * Extends the personal progressive frame shape with cellGroupShifts alongside the stops and with a
 * covered symbol list. It derives from FrameDto directly, not from PersonalProgressiveFrameDto.
 */
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PersonalProgressiveV2FrameDto : FrameDto
    {
        public int symbolId;

        public int coinValue;
        public int[] cellGroupStops;
        public int[] cellGroupShifts;

        // Bonus (overlay)
        public int overlayBonusSymbolsCount;
        public ReelSwapDto[] overlayReels;

        public CoveredSymbolDto[] coveredSymbols;
    }
}
