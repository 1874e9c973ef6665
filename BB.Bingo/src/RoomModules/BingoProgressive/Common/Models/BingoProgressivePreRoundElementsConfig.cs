/*
 * Settings for pre-round elements: tooltip coefficient, collapse timeout, auto-scroll duration and
 * map draw order.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoProgressivePreRoundElementsConfig
    {
        public float jackpotTooltipShowInMapCoef;
        public int progressBarAutoCollapseTimeoutMs;
        public float autoScrollDurationMs;
        public BingoProgressiveMapDrawOrderModel mapDrawOrder;
    }
}
