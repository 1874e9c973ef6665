/*
 * Per-card action data: a card id and the actions applied on that card.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillActionCardsModel
	{
		public int id;
		public DaubAndFillActionDataModel[] actionsData;
	}
}
