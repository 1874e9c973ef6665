namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// The creature the round starts with and how full its bar is.
    /// </summary>
    internal class DaubByColorCreatureConfigModel
    {
        public DaubByColorCreatureConfigModel(int creatureTypeId, int creatureId, int fillRate)
        {
            CreatureTypeId = creatureTypeId;
            CreatureId = creatureId;
            FillRate = fillRate;
        }

        public int CreatureTypeId { get; }
        public int CreatureId { get; }
        public int FillRate { get; }
    }
}
