/*
 * Groups a quest's start points into two immutable lists: those placed on roads by road id and
 * position, and those placed at crossroads by crossroad id.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailQuestStartPointsModel
    {
        public readonly IReadOnlyList<StoryTrailQuestRoadStartPointModel> RoadStartPoints;
        public readonly IReadOnlyList<StoryTrailQuestCrossroadStartPointModel> CrossroadStartPoints;
        public StoryTrailQuestStartPointsModel(
            IReadOnlyList<StoryTrailQuestRoadStartPointModel> roadStartPoints,
            IReadOnlyList<StoryTrailQuestCrossroadStartPointModel> crossroadStartPoints)
        {
            RoadStartPoints = roadStartPoints;
            CrossroadStartPoints = crossroadStartPoints;
        }
    }
}
