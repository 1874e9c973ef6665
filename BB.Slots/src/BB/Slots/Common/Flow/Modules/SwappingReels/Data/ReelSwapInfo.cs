/*
 * Holds one reel swap entry: a cell group id paired with a reel id, both fixed at construction.
 */
namespace BB.Slots.Common.Flow.Modules.SwappingReels.Data
{
    public class ReelSwapInfo
    {
        public readonly int CellGroupId;
        public readonly int ReelId;

        public ReelSwapInfo(int cellGroupId, int reelId)
        {
            CellGroupId = cellGroupId;
            ReelId = reelId;
        }
    }
}
