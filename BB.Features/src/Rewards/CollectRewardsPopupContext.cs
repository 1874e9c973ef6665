/*
 * Holds rewards grouped for the collect-rewards popup and counts the slots the popup needs.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Features.Rewards
{
    public class CollectRewardsPopupContext
    {
        /// <summary>
        /// The lists and the dictionary are created once per context and filled by the caller. Only
        /// the references are read-only.
        /// </summary>
        public readonly List<RewardModel> PriorityRewards = new List<RewardModel>();
        public readonly List<RewardModel> SingleRewards = new List<RewardModel>();
        public readonly Dictionary<PowerUpType, long> PowerUpAmount = new Dictionary<PowerUpType, long>();
        public RewardModel StatusPointsReward;
        public RewardModel RewardCreditsReward;

        public bool IsOneRewardExists => StatusPointsReward != null || RewardCreditsReward != null;
        public bool IsPowerUpExists => PowerUpAmount.Any();
        public bool HasMultiplePowerUps => PowerUpAmount.Count > 1;
        public bool HasPriorityRewards => PriorityRewards.Any();
        /// <summary>
        /// Each single reward takes one slot. Status points and reward credits share one slot.
        /// Power-ups take one slot, plus a second when there is more than one type. All priority
        /// rewards together take one slot. Example: 2 single rewards, a status-points reward, 3
        /// power-up types and 1 priority reward give 2+1+1+1+1 = 6.
        /// </summary>
        public int TotalRewardsCount
        {
            get
            {
                var count = SingleRewards.Count;
                if (IsOneRewardExists)
                {
                    count += 1;
                }

                if (IsPowerUpExists)
                {
                    count += 1;
                    if (HasMultiplePowerUps)
                    {
                        count += 1;
                    }
                }

                if (HasPriorityRewards)
                {
                    count += 1;
                }

                return count;
            }
        }
    }
}
