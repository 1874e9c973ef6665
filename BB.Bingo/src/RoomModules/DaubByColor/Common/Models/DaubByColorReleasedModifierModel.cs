using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// A released modifier: its origin cell, the cells it affects and the daub type it leaves.
    /// </summary>
    internal class DaubByColorReleasedModifierModel
    {
        public DaubByColorReleasedModifierModel(BingoModifiers modifier, DaubByColorDaubedCellModel modifierCell, DaubByColorDaubedCellModel[] affectedCells, int daubTypeId)
        {
            Modifier = modifier;
            ModifierCell = modifierCell;
            AffectedCells = affectedCells;
            DaubTypeId = daubTypeId;
        }

        public BingoModifiers Modifier { get; }
        public DaubByColorDaubedCellModel ModifierCell { get; }
        public DaubByColorDaubedCellModel[] AffectedCells { get; }
        public int DaubTypeId { get; }
    }
}
