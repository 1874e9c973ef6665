namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// A cell and the modifier name it received.
    /// </summary>
    internal class DaubByColorModifiedCellDto
    {
        public string modifier;

        public DaubByColorDaubedCellDto cell;
    }
}
