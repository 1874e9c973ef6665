/*
 * Promo attached to a collect-rewards tile action, holding an End value stored as a long and the
 * rewards offered. Both are fixed at construction.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class CollectRewardsActionPromoModel
    {
        public readonly long End;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public CollectRewardsActionPromoModel(long end, IReadOnlyList<RewardModel> rewards)
        {
            this.End = end;
            this.Rewards = rewards;
        }
    }
}
