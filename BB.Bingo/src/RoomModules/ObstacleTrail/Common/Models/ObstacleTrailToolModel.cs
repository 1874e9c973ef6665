/*
 * Immutable pair of a tool type and the amount held of it.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailToolModel
    {
        public readonly int ToolType;
        public readonly int Amount;

        public ObstacleTrailToolModel(int toolType, int amount)
        {
            ToolType = toolType;
            Amount = amount;
        }
    }
}
