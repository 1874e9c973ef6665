/*
 * Immutable pairing of a completed level's number with its reward list, set once in the
 * constructor, with the list reference kept as given.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailCompletedLevelModel
    {
        public readonly int LevelNumber;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public ObstacleTrailCompletedLevelModel(
            int levelNumber,
            IReadOnlyList<RewardModel> rewards)
        {
            LevelNumber = levelNumber;
            Rewards = rewards;
        }
    }
}
