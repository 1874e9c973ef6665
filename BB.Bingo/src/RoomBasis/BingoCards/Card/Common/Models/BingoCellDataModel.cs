/*
 * One card cell as received: its number and hidden flag.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoCellDataModel
	{
		public int number;
		public bool hidden;
	}
}
