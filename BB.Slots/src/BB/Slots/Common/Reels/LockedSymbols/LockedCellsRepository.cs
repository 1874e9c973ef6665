/*
 * Keeps locked cells keyed by reel index. SetLockedCells replaces the whole map, and Remove drops
 * one reel's cells.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedCellsRepository : ILockedCellsRepository
	{
		public LockedCellsRepository()
		{
			LockedCells = new Dictionary<int, IReadOnlyList<LockedCellModel>>();
		}

		public Dictionary<int, IReadOnlyList<LockedCellModel>> LockedCells { get; private set; }

		public void SetLockedCells(IReadOnlyList<LockedCellModel> cells)
		{
			// Cells that share a Reel value become one array, and an empty input leaves an empty
			// map.
			LockedCells = cells
				.GroupBy(m => m.Reel)
				.ToDictionary(g => g.Key, g => (IReadOnlyList<LockedCellModel>)g.ToArray());
		}

		public void Remove(int reelIndex)
		{
			LockedCells.Remove(reelIndex);
		}
	}
}
