/*
 * Immutable snapshot of the chef rewards tied to a tier level-up: the previous hourly chest, the
 * previous extra dish reward, and a pantry pass benefit.
 */
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Models.Rewards
{
	public class ChefTierLevelUpOptionsModel
	{
		public readonly ChefTiersHourlyChestModel PreviousHourlyChest;
		public readonly ChefExtraDishRewardOptionsModel PreviousExtraDishReward;
		/// <summary>
		/// Uses the benefit subclass, so besides the base pass id, amount, end time and duration it
		/// also carries a cooldown time and a tier id.
		/// </summary>
		public readonly PantryPassBenefitRewardOptionsModel PantryPassBenefit;

		public ChefTierLevelUpOptionsModel(ChefTiersHourlyChestModel previousHourlyChest, ChefExtraDishRewardOptionsModel previousExtraDishReward, PantryPassBenefitRewardOptionsModel pantryPassBenefit)
		{
			PreviousHourlyChest = previousHourlyChest;
			PreviousExtraDishReward = previousExtraDishReward;
			PantryPassBenefit = pantryPassBenefit;
		}
	}
}
