/*
 * Quest item placed at a location, with crossroad id, road id and position. IsCollected is its
 * only mutable member and starts as false.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailQuestItemModel
    {
        public bool IsCollected { get; set; }
        public readonly StoryTrailQuestItemLocation Location;
        public readonly int CrossroadId;
        public readonly int RoadId;
        public readonly int Position;
        public StoryTrailQuestItemModel(StoryTrailQuestItemLocation location, int crossroadId, int roadId, int position)
        {
            Location = location;
            CrossroadId = crossroadId;
            RoadId = roadId;
            Position = position;
        }
    }
}
