/*
 * Pairs a modifier with the daubed cell it lands on; the card bar controller compares
 * ModifierCell's card id with its own.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// A modifier a cell received.
    /// </summary>
    internal class DaubByColorModifierModel
    {
        public DaubByColorModifierModel(BingoModifiers modifier, DaubByColorDaubedCellModel modifierCell)
        {
            Modifier = modifier;
            ModifierCell = modifierCell;
        }

        public BingoModifiers Modifier { get; }
        public DaubByColorDaubedCellModel ModifierCell { get; }
    }
}
