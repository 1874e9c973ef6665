/*
 * Summary area for ingredients taken from chests: Initialize builds templates from a path for a
 * total count, Update supplies the ingredients, ShowAsync and AnimateAsync play it, and clicks
 * report the picked ingredient.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefCollectIngredientsFromChestSummaryComponent
    {
        event Action<ChefPickedIngredientModel> IngredientClicked;

        void Update(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients);
        Task ShowAsync();
        void Initialize(string ingredientsTemplatePath, int totalIngredientsCount);
        Task AnimateAsync();
    }
}
