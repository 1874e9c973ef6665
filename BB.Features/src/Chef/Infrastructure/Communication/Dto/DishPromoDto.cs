/*
 * Dish promotion: original rewards, percent, rule id, and an end time as a raw long.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class DishPromoDto
    {
        public RewardDto[] originalRewards;
        public long endTime;
        public int percent;
        public int ruleId;
    }
}
