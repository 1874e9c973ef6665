/*
 * Public snapshot pairing the active level with the last level, each with a number and a list of
 * reward views. The lists are exposed as IReadOnlyList, which blocks changes through these fields
 * without copying them; FinishLevelRoundModel carries one.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common.Models
{
    public class RoundDataModel
    {
        public readonly int ActiveLevelNumber;
        public readonly int LastLevelNumber;
        public readonly IReadOnlyList<RewardModel> ActiveLevelRewardViews;
        public readonly IReadOnlyList<RewardModel> LastLevelRewardViews;

        public RoundDataModel(
            int activeLevelNumber, 
            int lastLevelNumber,
            IReadOnlyList<RewardModel> activeLevelRewardViews,
            IReadOnlyList<RewardModel> lastLevelRewardViews)
        {
            ActiveLevelNumber = activeLevelNumber;
            LastLevelNumber = lastLevelNumber;
            ActiveLevelRewardViews = activeLevelRewardViews;
            LastLevelRewardViews = lastLevelRewardViews;
        }
    }
}
