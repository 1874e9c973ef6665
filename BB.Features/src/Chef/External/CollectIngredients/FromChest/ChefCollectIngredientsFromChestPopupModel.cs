/*
 * Chest popup model that fixes the chest group type to ChefChestsGroupModel and hands every
 * constructor argument unchanged to the generic base.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    /// <summary>
    /// This is the model type the chest popup controller is built on.
    /// </summary>
    internal class ChefCollectIngredientsFromChestPopupModel : ChefCollectIngredientsFromChestPopupModelBase<ChefChestsGroupModel>
    {
        public ChefCollectIngredientsFromChestPopupModel(
            int chefId,
            IReadOnlyList<ChefChestsGroupModel> chestsGroups,
            IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients,
            ChefExternalTipModel tipModel,
            FeedpostModel feedpostModel
        ) : base(chefId, chestsGroups, summaryIngredients, tipModel, feedpostModel)
        {
        }
    }
}
