namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// The charge-me state of a creature and the cells behind it.
    /// </summary>
    internal class DaubByColorCreatureStateModel
    {
        public DaubByColorCreatureStateModel(int stateId, int creatureId, int creatureTypeId, DaubByColorDaubedCellModel[] cells)
        {
            StateId = stateId;
            CreatureId = creatureId;
            CreatureTypeId = creatureTypeId;
            Cells = cells;
        }

        public int StateId { get; }
        public int CreatureId { get; }
        public int CreatureTypeId { get; }
        public DaubByColorDaubedCellModel[] Cells { get; }
    }
}
