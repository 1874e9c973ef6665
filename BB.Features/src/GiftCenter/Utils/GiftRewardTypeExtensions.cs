/*
 * Maps reward types to display labels and groups them into the categories the gift center checks.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Utils
{
    static class GiftRewardTypeExtensions
    {
        const string Credits = "Credits";
        const string Powerups = "Power-Up Packs";
        const string SlotSpins = "Slots Spin Packs";
        const string Collection = "Gift";

        public static string ToText(this RewardType type)
        {
            switch (type)
            {
                case RewardType.Credits:
                    return Credits;
                case RewardType.Powerups:
                    return Powerups;
                case RewardType.SlotSpins:
                    return SlotSpins;
                // Paid and free collection rewards share one label.
                case RewardType.Collection:
                case RewardType.FreeCollection:
                    return Collection;
                // Any other type falls back to the credits label.
                default:
                    return Credits;
            }
        }

        public static bool IsCollection(this RewardType type)
        {
            return type == RewardType.Collection
                || type == RewardType.FreeCollection;
        }

        /// <summary>
        /// Built on IsCollection, so a change there also changes this result.
        /// </summary>
        public static bool IsOnlyGiftItem(this RewardType type)
        {
            return type.IsCollection()
                || type == RewardType.AlbumSticker
                || type == RewardType.ChefIngredient;
        }
    }
}
