/*
 * Splits summary rewards into main and additional lists. Both lists are stored as given, with no
 * copy.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingSummaryRewardsModel
    {
        public readonly IReadOnlyList<RewardModel> MainRewards;
        public readonly IReadOnlyList<RewardModel> AdditionalRewards;

        public ThanksgivingSummaryRewardsModel(
            IReadOnlyList<RewardModel> mainRewards,
            IReadOnlyList<RewardModel> additionalRewards)
        {
            MainRewards = mainRewards;
            AdditionalRewards = additionalRewards;
        }
    }
}
