/*
 * Summary table contract. It takes an array of ingredient view models, builds a given count of
 * templates from a path, plays an async ingredient animation, and raises an event carrying the
 * clicked ingredient.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
    internal interface IChefChestedNewIngredientsSummaryTableComponent {
    	event Action<ChefPickedIngredientModel> IngredientClicked;

    	void SetData(ChefIngredientCollectedViewModel[] ingredients);
    	void InitializeTemplates(string ingredientTemplatePath, int count);
    	Task PlayIngredientsAnimationAsync();
    }
}
