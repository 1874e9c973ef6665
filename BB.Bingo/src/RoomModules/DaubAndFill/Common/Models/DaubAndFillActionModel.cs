/*
 * An action of a given type, with its data grouped per card.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillActionModel
	{
		public DaubAndFillActionType id;
		public DaubAndFillActionCardsModel[] cards;
	}
}
