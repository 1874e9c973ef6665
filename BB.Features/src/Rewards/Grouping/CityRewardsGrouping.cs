/*
 * Links one reward to its resolved city id and, for collection rewards, to the matched collection
 * item.
 */
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards.Grouping
{
    public class CityRewardsGrouping
    {
        public int CityId;
        public CollectionItem CollectionItem;
        public RewardModel Reward;
    }
}
