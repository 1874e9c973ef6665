/*
 * Pairs an achievement id with reward DTOs. The array reference is stored as given, so its
 * elements can still change.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.City.Models 
{
    public class OverridenCityLevelRewards 
    {
        public readonly int AchievementId;
        public readonly RewardDto[] Rewards;

        public OverridenCityLevelRewards(
                int achievementId, 
                RewardDto[] rewards) 
        {
            this.AchievementId = achievementId;
            this.Rewards = rewards;
        }
    }
}
