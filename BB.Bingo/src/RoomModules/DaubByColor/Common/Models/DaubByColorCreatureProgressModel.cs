/*
 * Immutable record of one converted creature progress message, holding the creature, its fill and
 * the cells daubed.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// A creature's new fill after daubs; a nonzero next creature type means the creature changes.
    /// </summary>
    internal class DaubByColorCreatureProgressModel
    {
        public DaubByColorCreatureProgressModel(int creatureTypeId, int creatureId, int fillRate, int nextCreatureTypeId, int nextCreatureId, DaubByColorDaubModel[] daubedCells)
        {
            CreatureTypeId = creatureTypeId;
            CreatureId = creatureId;
            FillRate = fillRate;
            NextCreatureTypeId = nextCreatureTypeId;
            NextCreatureId = nextCreatureId;
            // The card bar controller reads a null DaubedCells as empty and keeps only the cells
            // on its own card.
            DaubedCells = daubedCells;
        }

        public int CreatureTypeId { get; }
        public int CreatureId { get; }
        public int FillRate { get; }
        public int NextCreatureTypeId { get; }
        public int NextCreatureId { get; }
        public DaubByColorDaubModel[] DaubedCells { get; }
    }
}
