/*
 * Immutable cell description: index, number and hidden flag, all fixed at construction.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class CellModel
	{
		public readonly int Index;
		public readonly int Number;
		public readonly bool IsHidden;

		public CellModel(int index, int number, bool isHidden)
		{
			Index = index;
			Number = number;
			IsHidden = isHidden;
		}
	}
}
