/*
 * Card cell whose events pass the sender cell together with either a background style or a bingo
 * text colour.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
    internal interface IBingo90CardCell : ICardCell
    {
        event System.Action<IBingo90CardCell, Bingo90CellBackgroundStyle> CellBackgroundChanged;
        event System.Action<IBingo90CardCell, Color> ChangeCellTextToBingoRequested;
    }
}
