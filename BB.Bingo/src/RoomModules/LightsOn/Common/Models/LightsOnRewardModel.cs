using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.LightsOn.Common.Models
{
    /// <summary>
    /// The lights-on rewards of a round: one reward list per normal bulb and per super light, the
    /// pick time limit, and the full list the round summary shows.
    /// </summary>
    internal class LightsOnRewardModel
    {
        public int LightsCount;
        public int SuperLightCount;
        public int SuperLightRewardsCount;
        public int TimeLimitS;

        public IReadOnlyList<LightsOnItemRewardModel[]> ItemsRewards;
        public IReadOnlyList<LightsOnItemRewardModel[]> SuperItemsRewards;
        public IReadOnlyList<RewardModel> SummaryRewards;

        public bool HasRewards => ItemsRewards?.Count > 0 || SuperItemsRewards?.Count > 0;
    }
}
