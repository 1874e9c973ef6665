/*
 * Data for the not-from-chest popup: the collected ingredient view models to show, plus the tip
 * and feed post models that the base class takes. The list is stored as given, and its count sets
 * how many ingredient templates the controller creates.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.NewIngredients.Common;

namespace BB.Features.Chef.External.NewIngredients.NotFromChest
{
    internal class ChefNewIngredientsPopupModel : ChefNewIngredientsPopupModelBase
    {
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> Ingredients;

        public ChefNewIngredientsPopupModel(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients,
            Tips.Models.ChefExternalTipModel tipModel,
            Feed.Model.FeedpostModel feedpostModel) : base(tipModel, feedpostModel)
        {
            Ingredients = ingredients;
        }
    }
}
