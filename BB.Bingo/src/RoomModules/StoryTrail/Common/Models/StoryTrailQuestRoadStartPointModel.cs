/*
 * Quest start point on a road, given as a road id plus a position along it.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailQuestRoadStartPointModel
    {
        public readonly int RoadId;
        public readonly int Position;
        public StoryTrailQuestRoadStartPointModel(int roadId, int position)
        {
            RoadId = roadId;
            Position = position;
        }
    }
}
