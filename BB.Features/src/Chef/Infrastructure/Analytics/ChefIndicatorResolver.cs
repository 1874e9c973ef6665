/*
 * Maps chef state, featured dock data, room tips and the hourly chest to the ChefIndicator values
 * that analytics report. Each method returns None when no case applies, so callers always get a
 * value. Where several signals could apply, the checks run in a fixed priority order.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.Analytics
{
    public static class ChefIndicatorResolver
    {
        /// <summary>
        /// Only the two cook-ready states have indicators, and every other cook state maps to None.
        /// </summary>
        public static ChefIndicator ResolveFromCookState(CookStateType cookState)
        {
            switch (cookState)
            {
                case CookStateType.AlmostReadyToCook:
                    return ChefIndicator.AlmostReadyToBeCooked;
                case CookStateType.ReadyToCook:
                    return ChefIndicator.ReadyToBeCooked;
                default:
                    return ChefIndicator.None;
            }
        }

        public static ChefIndicator ResolveFromFeaturedDocksData(FeaturedDocksDataModel model)
        {
            // A collectable bonus wins over any badge; a null Bonus is skipped and the badge
            // decides.
            if (model.Bonus != null && model.Bonus.Available)
            {
                return ChefIndicator.TiersHourlyChestReadyToBeCollected;
            }

            switch (model.BadgeType)
            {
                // New and Arrow badges both report as NewReadyToBeCooked.
                case BadgeType.New:
                case BadgeType.Arrow:
                    return ChefIndicator.NewReadyToBeCooked;
                case BadgeType.Label:
                    return ChefIndicator.ReadyToBeCooked;
                case BadgeType.CookFirstTime:
                    return ChefIndicator.NewReadyToBeCookedFirstTime;
                default:
                    return ChefIndicator.None;
            }
        }

        public static ChefIndicator ResolveFromTip(ChefDishExternalTipModel tip)
        {
            // A promo outranks everything else, including a special dish.
            if (tip.Dish.Promo != null)
            {
                return ChefIndicator.Promo;
            }

            // A special dish counts only for the three New tip types; a special dish with
            // DishProgressedNotReady falls through to AlmostReadyToBeCooked.
            if (tip.Dish.Special != null && tip.Type.In(ChefDishTipType.NewReadyToBeCooked,
                ChefDishTipType.NewReadyToBeCookedFirstTime, ChefDishTipType.NewReadyToBeCookedIdle))
            {
                return ChefIndicator.SpecialDish;
            }

            switch (tip.Type)
            {
                case ChefDishTipType.NewReadyToBeCooked:
                    return ChefIndicator.NewReadyToBeCooked;
                case ChefDishTipType.NewReadyToBeCookedFirstTime:
                    return ChefIndicator.NewReadyToBeCookedFirstTime;
                case ChefDishTipType.NewReadyToBeCookedIdle:
                    return ChefIndicator.NewReadyToBeCookedIdle;
                case ChefDishTipType.DishProgressedNotReady:
                    return ChefIndicator.AlmostReadyToBeCooked;
                default:
                    return ChefIndicator.None;
            }
        }

        public static ChefIndicator ResolveFromTip(ChefGardenExternalTipModel tip)
        {
            switch (tip.Type)
            {
                case ChefGardenTipType.ReadyToWaterGarden:
                    return ChefIndicator.ReadyToWaterGarden;
                case ChefGardenTipType.ReadyToCollectIngredient:
                    return ChefIndicator.ReadyToCollectIngredient;
                default:
                    return ChefIndicator.None;
            }
        }

        public static ChefIndicator ResolveFromHourlyChest(ChefTiersHourlyChestModel hourlyChest)
        {
            // An unavailable chest reports None, and an available one always reports the
            // ready-to-collect indicator.
            if (!hourlyChest.Available)
            {
                return ChefIndicator.None;
            }
            return ChefIndicator.TiersHourlyChestReadyToBeCollected;
        }
    }
}
