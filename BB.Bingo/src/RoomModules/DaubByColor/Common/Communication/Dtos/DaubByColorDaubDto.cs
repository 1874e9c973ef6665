namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// One daub of a creature's colour.
    /// </summary>
    internal class DaubByColorDaubDto
    {
        public int typeId;

        public DaubByColorDaubedCellDto cell;
    }
}
