/*
 * Pairs a creature id with a target square index. The converter builds it for both Move and
 * Teleport actions.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    internal class MinionsCreatureMoveModel
    {
        public readonly int CreatureId;
        public readonly int SquareIndex;

        public MinionsCreatureMoveModel(int creatureId, int squareIndex)
        {
            CreatureId = creatureId;
            SquareIndex = squareIndex;
        }
    }
}
