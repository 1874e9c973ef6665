/*
 * Apparatus unit contract for reel strips. It covers swapping a reel into a cell group and
 * reverting that swap, reading the current strips or the strips at given stop indexes, mapping
 * cell group ids to reel indexes, and nudging a reel.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Reels.Units
{
    public interface IReelsUnit : IApparatusUnit
    {
        void SwapReel(int cellgroupId, int reelId);
        /// <summary>
        /// Takes no arguments, unlike SwapReel, so the contract gives no way to pick which swap is
        /// reverted.
        /// </summary>
        void RevertSwap();

        List<List<ReelSymbol>> GetActualStrips();

        List<List<ReelSymbol>> GetStoppedStrips(IReadOnlyList<int> stopIndexes);
        List<ReelSymbol> GetStoppedStrip(int reelId, int stopIndex, int count);
        /// <summary>
        /// Cell group ids and reel indexes are separate numbers. Other members here take a
        /// cellGroupId, while GetStoppedStrip takes a reelId.
        /// </summary>
        int GetReelIndexByCellGroupId(int cellGroupId);
        Task NudgeReelAsync(int cellGroupId, int offset, int stopIndex, CancellationToken token);
    }
}
