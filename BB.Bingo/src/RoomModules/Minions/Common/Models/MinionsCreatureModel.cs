/*
 * Ties a creature view to the scene container node of the square it belongs to.
 */
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    internal class MinionsCreatureModel
    {
        public readonly ContainerNode SquareNode;
        public readonly IMinionsCreatureView CreatureView;

        public MinionsCreatureModel(ContainerNode squareNode, IMinionsCreatureView creatureView)
        {
            SquareNode = squareNode;
            CreatureView = creatureView;
        }
    }
}
