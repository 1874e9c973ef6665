/*
 * Immutable record of a tier number with two separate reward arrays, RewardViews and Rewards. Both
 * arrays are stored by reference. CraftProcessedRoundModel holds an array of these.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftProcessedTierModel
    {
        #region Fields
        
        public readonly int TierNumber;
        public readonly RewardModel[] RewardViews;
        public readonly RewardModel[] Rewards;

        #endregion
        
        #region Constructors
        
        public CraftProcessedTierModel
            (
                int tierNumber,
                RewardModel[] rewardViews,
                RewardModel[] rewards
            )
        {
            TierNumber = tierNumber;
            RewardViews = rewardViews;
            Rewards = rewards;
        }
        
        #endregion
    }
}
