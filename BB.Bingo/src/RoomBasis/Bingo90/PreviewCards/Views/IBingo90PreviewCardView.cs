/*
 * Preview card view that changes a cell's background style and shows bingo text in a colour, both
 * by cell index. It also sets up hidden cells from a collection of card cells.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomBasis.Bingo90.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views
{
    internal interface IBingo90PreviewCardView : IPreviewCardView
    {
        void ChangeCellBackgroundStyle(int cellIndex, Bingo90CellBackgroundStyle style);
        void ShowCellBingoText(int cellIndex, Color color);

        void SetupHiddenCells(IReadOnlyCollection<ICardCell> cardCells);
    }
}
