namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// A cell by card and square.
    /// </summary>
    internal class DaubByColorDaubedCellDto
    {
        public int cardId;

        public int squareId;
    }
}
