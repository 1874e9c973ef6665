/*
 * The user's current tier state: the tier id, gifting limits, progress tips and current points,
 * plus the hourly chest and extra dish reward. Those last two are settable properties, so they can
 * be replaced with newer snapshots without rebuilding the rest, while the other fields stay fixed
 * after construction.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class ChefUserTierModel
    {
        public readonly int Id;
        public readonly GiftingLimitationsModel GiftingLimitations;
        public readonly ChefTipTierProgressModel[] Tips;
        public readonly int CurrentPoints;
        public ChefTiersHourlyChestModel HourlyChest { get; set; }
        public ChefTiersExtraDishRewardModel ExtraDishReward { get; set; }

        public ChefUserTierModel(int id, ChefTiersHourlyChestModel hourlyChest, ChefTiersExtraDishRewardModel extraDishReward, GiftingLimitationsModel giftingLimitations, ChefTipTierProgressModel[] tips, int currentPoints)
        {
            Id = id;
            HourlyChest = hourlyChest;
            this.ExtraDishReward = extraDishReward;
            GiftingLimitations = giftingLimitations;
            Tips = tips;
            CurrentPoints = currentPoints;
        }
    }
}
