/*
 * Holds locked cell models in a dictionary keyed by int, which is set from a list and removed from
 * by reel index.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    internal interface ILockedCellsRepository
    {
        Dictionary<int, IReadOnlyList<LockedCellModel>> LockedCells { get; }
        void SetLockedCells(IReadOnlyList<LockedCellModel> cells);
        void Remove(int reelIndex);
    }
}
