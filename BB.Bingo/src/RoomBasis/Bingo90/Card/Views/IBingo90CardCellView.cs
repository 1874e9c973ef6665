using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Utils;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.CloneableFactory;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
	/// <summary>
	/// Adds only disposable ownership to the shared card cell contract.
	/// </summary>
	internal partial interface IBingo90CardCellView : ICardCellView, IDisposableOwner
	{
	}

}
