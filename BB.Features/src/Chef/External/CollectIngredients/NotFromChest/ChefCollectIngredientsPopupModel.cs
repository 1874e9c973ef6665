/*
 * Carries the data for the collected-ingredients popup. The base holds the chef id, tip and feed
 * post, and this class adds the list of collected ingredients that the popup shows.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.CollectIngredients.NotFromChest 
{
    internal class ChefCollectIngredientsPopupModel : 
        ChefCollectIngredientsPopupModelBase 
    {
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> Ingredients;

        public ChefCollectIngredientsPopupModel(
            int chefId,
            IReadOnlyList<ChefIngredientCollectedViewModel> ingredients,
            ChefExternalTipModel tipModel,
            FeedpostModel feedpostModel) : 
            base(chefId, tipModel, feedpostModel)
        {
            // The list reference is stored as given, without copying.
            Ingredients = ingredients;
        }
    }
}
