/*
 * Picks light-swipe dishes: the ready-to-cook ones not yet cooked, or every ready one once all are
 * cooked. For example, ready A cooked plus ready B uncooked gives [B].
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.Common
{
    internal static class ChefDisplayHelper
    {
        public static DishModel[] GetDishesForLightSwipe(this IReadOnlyList<DishModel> dishModels)
        {
            DishModel[] readyToCookDishes =
                dishModels.Where(d => d.ReadyToCook)
                    .ToArray();
            DishModel[] uncookedDishes =
                readyToCookDishes.Where(d => !d.WasCooked)
                    .ToArray();
            return uncookedDishes.Length == 0
                ? readyToCookDishes
                : uncookedDishes;
        }
    }
}
