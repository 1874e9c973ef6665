/*
 * Read-only amount and double-promo amount for one reward type, held as long, unlike the int
 * amounts of LightningJackpotAmountModel.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningRewardJackpotAmountModel
    {
        public readonly LightningRewardType RewardType;
        public readonly long Amount;
        public readonly long DoublePromoAmount;

        public LightningRewardJackpotAmountModel(LightningRewardType rewardType, long amount, long doublePromoAmount)
        {
            RewardType = rewardType;
            Amount = amount;
            DoublePromoAmount = doublePromoAmount;
        }
    }
}
