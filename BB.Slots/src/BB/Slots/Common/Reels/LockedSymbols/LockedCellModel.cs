/*
 * Immutable description of one locked cell: its reel, zero-based row, symbol id and cell group id.
 */
namespace BB.Slots.Common.Reels.LockedSymbols
{
	public class LockedCellModel
	{
		public readonly int Reel;
		public readonly int Row;
		public readonly int SymbolId;
		public readonly int GroupId;

		public LockedCellModel(int reel, int row, int symbolId, int groupId)
		{
			Reel = reel;
			Row = row;
			SymbolId = symbolId;
			GroupId = groupId;
		}
	}
}
