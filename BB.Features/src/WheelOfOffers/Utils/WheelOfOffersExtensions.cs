/*
 * Builds a short text label for a reward. For example, Coins with Amount 500 gives "500 coins", a
 * Collection reward with ItemId 12 and Amount 3 gives "#12 (3)", and unlisted types give the type
 * name.
 */
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;

namespace BB.Features.WheelOfOffers.Utils
{
    public static class WheelOfOffersExtensions
    {
        public static string ToRewardString(this RewardModel model)
        {
            switch (model.Type)
            {
                case RewardType.Coins:
                    return $"{model.Amount} coins";
                case RewardType.Powerups:
                    return $"{(PowerUpType) model.ItemId} power-up";
                case RewardType.Collection:
                    return $"#{model.ItemId} ({model.Amount})";
                default:
                    return $"{model.Type}";
            }
        }
    }
}
