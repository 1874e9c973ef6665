/*
 * Immutable graph of crossroads and roads, with lookups by id. A road leads to the crossroad named
 * by its ToCrossroadId, which supplies the direction for the next choice. The end of the world is
 * reached only at a road's full length when that crossroad's direction is final.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailWorldModel
    {
        public readonly IReadOnlyList<StoryTrailCrossroadModel> Crossroads;
        public readonly IReadOnlyList<StoryTrailRoadModel> Roads;
        public StoryTrailWorldModel(
            IReadOnlyList<StoryTrailCrossroadModel> crossroads,
            IReadOnlyList<StoryTrailRoadModel> roads)
        {
            Crossroads = crossroads;
            Roads = roads;
        }

        public StoryTrailRoadModel GetRoadById(int id)
        {
            // First returns the first match if ids repeat and throws when none matches;
            // GetCrossroadById works the same way.
            return Roads.First(r => r.Id == id);
        }

        public StoryTrailCrossroadModel GetCrossroadById(int id)
        {
            return Crossroads.First(r => r.Id == id);
        }

        public StoryTrailDirectionModel GetDirectionByRoadId(int roadId)
        {
            var road = GetRoadById(roadId);

            // Direction of the crossroad the road leads to, not the one it starts from.
            return GetCrossroadById(road.ToCrossroadId).Direction;
        }

        public bool IsEndOfWorld(StoryTrailRoadModel road, int currentPosition)
        {
            // Only a position exactly equal to Length counts; one past it, such as 41 on a road of
            // length 40, also returns false.
            if (currentPosition != road.Length)
                return false;

            var crossroad = GetCrossroadById(road.ToCrossroadId);
            return crossroad.Direction.IsFinal;
        }
    }
}
