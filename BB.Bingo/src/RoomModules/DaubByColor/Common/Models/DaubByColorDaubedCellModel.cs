namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// A cell by card and square.
    /// </summary>
    internal class DaubByColorDaubedCellModel
    {
        public DaubByColorDaubedCellModel(int cardId, int squareId)
        {
            CardId = cardId;
            SquareId = squareId;
        }

        public int CardId { get; }
        public int SquareId { get; }
    }
}
