/*
 * Pairs a creature id with a cell index. The converter builds it for both Collect and Daub
 * actions.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    internal class MinionsCreatureCellModel
    {
        public readonly int CreatureId;
        public readonly int CellIndex;

        public MinionsCreatureCellModel(int creatureId, int cellIndex)
        {
            CreatureId = creatureId;
            CellIndex = cellIndex;
        }
    }
}
