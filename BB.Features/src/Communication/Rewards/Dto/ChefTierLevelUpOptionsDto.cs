/*
 * Chef tier-up payload that groups previous chest, extra-dish and pantry pass data.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Communication.Rewards.Dto
{
    public class ChefTierLevelUpOptionsDto
    {
        public ChefTiersHourlyChestDto previous_hourly_chest;
        public ChefExtraDishRewardDto previous_extra_dish_reward;
        public ChefPantryPassBenefitDto pantry_pass_benefit;
    }
}
