/*
 * Holds the ingredients one opened chest gave, with flags for whether the chest was extra loot or
 * came from a store benefit.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.NewIngredients.Common;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefChestModel
    {
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> Ingredients;
        public readonly bool IsExtraLoot;
        public readonly bool IsStoreBenefit;
        public readonly ChefStoreBenefitModel StoreBenefit;

        public ChefChestModel(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients, bool isExtraLoot = false, ChefStoreBenefitModel storeBenefit = null)
        {
            Ingredients = ingredients;
            IsExtraLoot = isExtraLoot;
            // IsStoreBenefit is derived, not passed in: a non-null storeBenefit is the only way to
            // set it to true.
            IsStoreBenefit = storeBenefit != null;
            StoreBenefit = storeBenefit;
        }
    }
}
