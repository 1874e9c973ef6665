/*
 * Associates one achievement id with the reward models granted for that tier.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Inventory.CollectionItems.Models
{
	public class CollectionItemsTierRewardsModel
	{
		public readonly int AchievementId;
		public readonly RewardModel[] Rewards;

        public CollectionItemsTierRewardsModel(int achievementId, RewardModel[] rewards)
		{
			this.AchievementId = achievementId;
			this.Rewards = rewards;
		}
	}
}
