namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// One daub of a creature's colour on a cell.
    /// </summary>
    internal class DaubByColorDaubModel
    {
        public DaubByColorDaubModel(int typeId, DaubByColorDaubedCellModel cell)
        {
            TypeId = typeId;
            Cell = cell;
        }

        public int TypeId { get; }
        public DaubByColorDaubedCellModel Cell { get; }
    }
}
