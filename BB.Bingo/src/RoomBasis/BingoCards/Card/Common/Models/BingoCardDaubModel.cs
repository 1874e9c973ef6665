/*
 * Pairs a daubed number with whether that daub was valid.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoCardDaubModel
	{
		public int Number;
		public bool IsValidDaub;
	}
}
