/*
 * An immutable record of four integers: a reel, a cell group, a stop index and a reel shift.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Data
{
    public class OverlayInfo
    {
        public readonly int ReelId;
        public readonly int CellGroupId;
        public readonly int StopIndex;
        public readonly int ReelShift;

        public OverlayInfo(int reelId, int cellGroupId, int stopIndex, int reelShift)
        {
            ReelId = reelId;
            CellGroupId = cellGroupId;
            StopIndex = stopIndex;
            ReelShift = reelShift;
        }
    }
}
