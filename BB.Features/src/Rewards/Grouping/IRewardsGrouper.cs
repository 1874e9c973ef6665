/*
 * Declares grouping of an array of collection-item rewards by city into an array of
 * RewardsGrouping.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards.Grouping
{
    public interface IRewardsGrouper
    {
        RewardsGrouping[] GroupCollectionItemsByCities(RewardModel[] rewards);
    }
}
