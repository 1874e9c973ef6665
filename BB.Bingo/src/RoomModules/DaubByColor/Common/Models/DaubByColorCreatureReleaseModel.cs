namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// A full creature released: the cells it modified and the creature that follows.
    /// </summary>
    internal class DaubByColorCreatureReleaseModel
    {
        public DaubByColorCreatureReleaseModel(int creatureTypeId, int creatureId, int nextCreatureTypeId, DaubByColorModifierModel[] modifiedCells)
        {
            CreatureTypeId = creatureTypeId;
            CreatureId = creatureId;
            NextCreatureTypeId = nextCreatureTypeId;
            ModifiedCells = modifiedCells;
        }

        public int CreatureTypeId { get; }
        public int CreatureId { get; }
        public int NextCreatureTypeId { get; }
        public DaubByColorModifierModel[] ModifiedCells { get; }
    }
}
