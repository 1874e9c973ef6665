/*
 * Modifier entry with an id; Parameter exposes the raw p field read-only.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoModifierDataModel
	{
		public string id;
		public string p;

		public string Parameter
		{
			get { return p; }
		}
	}
}
