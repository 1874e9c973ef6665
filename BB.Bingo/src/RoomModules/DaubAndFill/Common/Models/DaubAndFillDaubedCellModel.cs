/*
 * A daubed cell, identified by its card id and square id.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillDaubedCellModel
	{
		public int cardId;
		public int squareId;
	}
}
