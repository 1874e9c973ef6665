/*
 * Cell view members for appearance: events for background style and bingo text colour, a blank
 * state, and an awaitable dauber animation in a given colour.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal partial interface IBingo90CardCellView : ICardCellView
    {
        event System.Action<Bingo90CellBackgroundStyle> CellBackgroundChanged;
        event System.Action<Color> ChangeCellTextToBingoRequested;

        void SetBlankState();

        Task ShowBingoDauberAnimationAsync(Color dauberColor);
    }
}
