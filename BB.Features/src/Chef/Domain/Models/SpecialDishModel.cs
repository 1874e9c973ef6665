/*
 * A dish variant that adds an expiration time, a lock flag, reward banners, a donations flag and
 * the category it was unlocked from. It passes all shared dish data to DishModel and changes two
 * behaviours: expiry is checked against Time.Now, and it never counts as the last uncooked dish of
 * a category.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Domain.Models
{
    internal class SpecialDishModel : DishModel
    {
        public readonly DateTime Expiration;
        public readonly bool Locked;
        public readonly SpecialDishRewardBannersModel RewardBanners;
        public readonly bool WithDonations;
        public readonly CategoryModel UnlockedFromCategory;

        public SpecialDishModel(int id, int categoryId, string name, string description,
            int amount,
            CookStateType cookState, bool wasCooked, bool multipleCookAvailable, int orderId, DishPromoModel promo,
            ExtraDishRewardModel extraDishReward, DishType type, DishIndicationsModel indications,
            IReadOnlyList<DishIngredientModel> ingredients, IReadOnlyList<RewardModel> rewards, DateTime expiration,
            bool locked, SpecialDishRewardBannersModel rewardBanners,
            CategoryModel unlockedFromCategory, bool withDonations) :
                base(id, categoryId, name, description, amount, cookState, wasCooked, multipleCookAvailable, orderId, promo,
                    extraDishReward, type, indications, ingredients, rewards)
        {
            Expiration = expiration;
            Locked = locked;
            RewardBanners = rewardBanners;
            UnlockedFromCategory = unlockedFromCategory;
            WithDonations = withDonations;
        }

        /// <summary>
        /// Expired from the expiration instant on; RestaurantModel.IsSpecialDishAvailable relies on
        /// this check.
        /// </summary>
        public bool Expired => Expiration <= Time.Now;

        /// <summary>
        /// Always false, so the category scan in DishModel never runs for a special dish, even
        /// while its Category field is unset.
        /// </summary>
        public override bool IsLastNotCookedDishInCategory => false;
    }
}
