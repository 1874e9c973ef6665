/*
 * Apparatus unit contract for locked cells: pinning and unpinning single cells by reel and row,
 * refreshing from a list of LockedCellModel, and clearing.
 */
using System.Collections.Generic;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    public interface ILockedSymbolsUnit : IApparatusUnit
    {
        void PinSymbol(int reel, int row);
        void UnpinSymbol(int reel, int row);
        void UpdateStoppedReels(IReadOnlyList<LockedCellModel> cells);
        void Clear();
    }
}
