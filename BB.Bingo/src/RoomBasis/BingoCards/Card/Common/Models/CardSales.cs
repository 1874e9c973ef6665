/*
 * Card sale info: a silent flag and an array of discount values.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	internal class CardSales
	{
		public bool IsSilent;
		public int[] CardDiscount;
	}
}
