/*
 * Immutable crossroad node: its id, its milestone and its direction. The world model looks it up
 * by Id, using a road's ToCrossroadId.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailCrossroadModel
    {
        public readonly int Id;
        public readonly StoryTrailMilestoneModel Milestone;
        public readonly StoryTrailDirectionModel Direction;
        public StoryTrailCrossroadModel(
            int id,
            StoryTrailMilestoneModel milestone,
            StoryTrailDirectionModel direction)
        {
            Id = id;
            Milestone = milestone;
            Direction = direction;
        }
    }
}
