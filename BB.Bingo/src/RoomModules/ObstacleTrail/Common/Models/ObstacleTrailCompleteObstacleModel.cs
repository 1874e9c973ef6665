/*
 * Immutable record of one completed obstacle: its level and obstacle numbers, whether it is the
 * last one, and the rewards it grants. All values are fixed in the constructor, and the rewards
 * list reference is stored as passed.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailCompleteObstacleModel
    {
        public readonly int LevelNumber;
        public readonly int ObstacleNumber;
        public readonly bool IsLast;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public ObstacleTrailCompleteObstacleModel(
            int levelNumber,
            int obstacleNumber,
            bool isLast,
            IReadOnlyList<RewardModel> rewards)
        {
            LevelNumber = levelNumber;
            ObstacleNumber = obstacleNumber;
            IsLast = isLast;
            Rewards = rewards;
        }
    }
}
