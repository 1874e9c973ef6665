/*
 * Holds the ingredients shown for one collected chest and how that chest is marked: as extra loot,
 * as a store benefit, or as neither.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.Common;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefChestModel
    {
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> Ingredients;
        public readonly bool IsExtraLoot;
        public readonly bool IsStoreBenefit;
        public readonly ChefStoreBenefitModel StoreBenefit;

        public ChefChestModel
            (IReadOnlyList<ChefIngredientCollectedViewModel> ingredients
            , bool isExtraLoot = false
            , ChefStoreBenefitModel storeBenefit = null)
        {
            Ingredients = ingredients;
            IsExtraLoot = isExtraLoot;
            // The flag is derived from the argument and is true exactly when a benefit model is
            // passed, so the flag and the model cannot disagree.
            IsStoreBenefit = storeBenefit != null;
            StoreBenefit = storeBenefit;
        }
    }
}
