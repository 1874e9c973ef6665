/*
 * Identifies a card by id together with its IsCheated flag.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoModel
	{
		public int CardId;
		public bool IsCheated;
	}
}
