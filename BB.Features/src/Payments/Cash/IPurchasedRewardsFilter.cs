/*
 * Declares a filter that narrows a read-only reward collection to the purchased rewards and
 * returns them as an array.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Payments.Cash
{
    public interface IPurchasedRewardsFilter
    {
        RewardModel[] GetOnlyPurchasedRewards(IReadOnlyCollection<RewardModel> rewards);
    }
}
