/*
 * One action's data: its weight, the target cell indexes and the cells it daubed.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillActionDataModel
	{
		public int id;
		public int daubWeight;
		public int[] cellIndexes;
		public DaubAndFillDaubedCellModel[] daubedCells;
	}
}
