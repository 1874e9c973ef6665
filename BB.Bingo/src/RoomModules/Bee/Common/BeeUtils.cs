/*
 * Builds a reward totals set from a reward list by adding each reward to one set, then returns a
 * second set wrapping the same dictionary, so the totals carry over.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Bee.Common
{
    internal static class BeeUtils
    {
        public static BeeRewardAmountsSet GetBeeRewardAmountsSet(IReadOnlyList<RewardModel> rewards)
        {
            var result = new Dictionary<string, long>(rewards.Count);

            var rewardsSet = new BeeRewardAmountsSet(result);

            rewards.ForEach(reward => { rewardsSet.AddRewardAmount(reward); });

            return new BeeRewardAmountsSet(result);
        }
    }
}
