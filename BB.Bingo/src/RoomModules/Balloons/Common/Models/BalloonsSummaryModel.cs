/*
 * Summary of a round's rewards. Empty holds null rewards, and IsEmpty is true for both a null list
 * and an empty one.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Balloons.Common.Models {
    internal class BalloonsSummaryModel
    {
        public readonly IReadOnlyList<RewardModel>? RoundRewardViews;

        public static readonly BalloonsSummaryModel Empty = new BalloonsSummaryModel(null);

        public bool IsEmpty => RoundRewardViews.IsNullOrEmpty();

        public BalloonsSummaryModel(IReadOnlyList<RewardModel>? roundRewardViews)
        {
            RoundRewardViews = roundRewardViews;
        }
    }
}
