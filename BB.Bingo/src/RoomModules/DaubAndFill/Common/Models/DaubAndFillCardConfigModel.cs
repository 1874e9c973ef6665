/*
 * One card's config: the card id and the cell collectors placed on it.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillCardConfigModel
	{
		public int cardId;
		public DaubAndFillCellCollectorModel[] cellCollectors;
	}
}
