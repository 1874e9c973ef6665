/*
 * Adds to the card cell view a flag that reports whether a cell shift animation is running.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
	internal interface ICommunalSymbolCardCellView : ICardCellView
	{
		bool IsCellShiftAnimationInProgress { get; }
	}
}
