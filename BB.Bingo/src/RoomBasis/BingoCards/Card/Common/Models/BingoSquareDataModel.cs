/*
 * Square entry pairing an id with its modifier data.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoSquareDataModel
	{
		public int id;
		public BingoModifierDataModel mod;
	}
}
