/*
 * One cell of a preview card, with a read-only position, settable text, and a text style chosen
 * either by enum or by style name.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal interface IPreviewCardCellComponent
    {
        Vector2D Position { get; }

        void SetText(string text);

        void ChangeTextStyle(CardCellTextStyle style);

        void ChangeTextStyle(string styleName);
    }
}
