namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// A released modifier by name, its origin cell and the cells it affects.
    /// </summary>
    internal class DaubByColorReleasedModifierDto
    {
        public string modifier;

        public DaubByColorDaubedCellDto modifierCell;

        public DaubByColorDaubedCellDto[] affectedCells;

        public int daubTypeId;
    }
}
