/*
 * Converted merge item: a BingoModifiers value in place of the DTO's string, plus its card, square
 * and whether a tooltip is shown. All fields are readonly and set once.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergeItemModel
    {
        public readonly BingoModifiers Modifier;
        public readonly int CardId;
        public readonly int SquareId;
        public readonly bool TooltipEnabled;

        public MergeItemModel(BingoModifiers modifier, int cardId, int squareId, bool tooltipEnabled)
        {
            Modifier = modifier;
            CardId = cardId;
            SquareId = squareId;
            TooltipEnabled = tooltipEnabled;
        }
    }
}
