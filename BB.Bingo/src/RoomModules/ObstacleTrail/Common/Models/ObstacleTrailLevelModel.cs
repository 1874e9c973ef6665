/*
 * Immutable level of the trail: its number, the rewards for finishing it, and its obstacles. All
 * three are fixed by the constructor, and both lists are kept as passed.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    public class ObstacleTrailLevelModel
    {
        public readonly int Number;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly IReadOnlyList<ObstacleTrailObstacleModel> Obstacles;

        public ObstacleTrailLevelModel(
            int number,
            IReadOnlyList<RewardModel> rewards,
            IReadOnlyList<ObstacleTrailObstacleModel> obstacles)
        {
            Number = number;
            Rewards = rewards;
            Obstacles = obstacles;
        }
    }
}
