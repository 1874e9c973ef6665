/*
 * Per-square daub entry: the number and whether it was announced.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	internal class BingoCardDaubRequestDataModel
	{
		public int number;
		public bool isAnnounced;
	}
}
