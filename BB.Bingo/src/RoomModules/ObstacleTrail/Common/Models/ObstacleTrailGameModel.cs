/*
 * Immutable description of one trail in the mini-game, identified by Id. It holds the map
 * positions where the trail starts and ends, its levels, and the obstacles completed along the
 * way. Values are set once in the constructor, and the lists are kept by reference.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailGameModel
    {
        public readonly int Id;
        public readonly ObstacleTrailMapProgressModel StartPosition;
        public readonly ObstacleTrailMapProgressModel EndPosition;
        public readonly IReadOnlyList<ObstacleTrailLevelModel> Levels;
        public readonly IReadOnlyList<ObstacleTrailCompleteObstacleModel> CompleteObstacles;

        public ObstacleTrailGameModel(
            int id,
            ObstacleTrailMapProgressModel startPosition,
            ObstacleTrailMapProgressModel endPosition,
            IReadOnlyList<ObstacleTrailLevelModel> levels,
            IReadOnlyList<ObstacleTrailCompleteObstacleModel> completeObstacles)
        {
            Id = id;
            StartPosition = startPosition;
            EndPosition = endPosition;
            Levels = levels;
            CompleteObstacles = completeObstacles;
        }
    }
}
