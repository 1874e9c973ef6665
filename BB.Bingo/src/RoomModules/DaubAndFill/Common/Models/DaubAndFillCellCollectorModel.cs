/*
 * A collector placed on a card cell, with a numeric type and a size.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillCellCollectorModel
	{
		public int cellIndex;
		public int type;
		public int size;
	}
}
