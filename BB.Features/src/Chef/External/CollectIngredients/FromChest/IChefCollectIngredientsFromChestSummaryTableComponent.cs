/*
 * Summary table: templates are created from a path and a count, data arrives as an array, an
 * awaitable animation plays, and clicks report the picked ingredient.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefCollectIngredientsFromChestSummaryTableComponent
    {
        event Action<ChefPickedIngredientModel> IngredientClicked;

        void SetData(ChefIngredientCollectedViewModel[] ingredients);
        void InitializeTemplates(string ingredientTemplatePath, int count);
        Task PlayIngredientsAnimationAsync();
    }
}
