/*
 * Immutable summary of a mini-game round: the bingo count, the tools collected, the rewards from
 * completed obstacles and the levels to show, and the rewards to dispatch. The rewards to show and
 * the rewards to dispatch are kept as separate lists.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailSummaryModel
    {
        public readonly int BingosCount;
        public readonly IReadOnlyList<ObstacleTrailToolModel> CollectedTools;
        public readonly IReadOnlyList<RewardModel> ShowingCompletedObstaclesRewards;
        public readonly IReadOnlyList<ObstacleTrailLevelModel> ShowingLevels;
        public readonly IReadOnlyList<RewardModel> RewardsToDispatch;

        public ObstacleTrailSummaryModel(
            int bingosCount,
            IReadOnlyList<ObstacleTrailToolModel> collectedTools,
            IReadOnlyList<RewardModel> showingCompletedObstaclesRewards,
            IReadOnlyList<ObstacleTrailLevelModel> showingLevels,
            IReadOnlyList<RewardModel> rewardsToDispatch)
        {
            BingosCount = bingosCount;
            CollectedTools = collectedTools;
            ShowingCompletedObstaclesRewards = showingCompletedObstaclesRewards;
            ShowingLevels = showingLevels;
            RewardsToDispatch = rewardsToDispatch;
        }

        /// <summary>
        /// Empty is one shared instance with a zero bingo count and zero-length arrays from
        /// Array.Empty. It allocates nothing per use, and its lists can never hold items.
        /// </summary>
        public static readonly ObstacleTrailSummaryModel Empty = new ObstacleTrailSummaryModel(
            0,
            Array.Empty<ObstacleTrailToolModel>(),
            Array.Empty<RewardModel>(),
            Array.Empty<ObstacleTrailLevelModel>(),
            Array.Empty<RewardModel>()
        );
    }
}
