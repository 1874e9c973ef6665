/*
 * Quest start point placed at a crossroad, identified only by its id.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailQuestCrossroadStartPointModel
    {
        public readonly int CrossroadId;
        public StoryTrailQuestCrossroadStartPointModel(int crossroadId)
        {
            CrossroadId = crossroadId;
        }
    }
}
