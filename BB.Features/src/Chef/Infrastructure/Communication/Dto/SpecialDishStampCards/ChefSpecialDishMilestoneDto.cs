/*
 * Stamp card milestone: an amount, an integer state and the rewards it gives.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards
{
    internal class ChefSpecialDishMilestoneDto
    {
        public int id;
        public int amount;
        public int state;
        public RewardDto[] rewards;
    }
}
