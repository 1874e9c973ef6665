/*
 * Generic base for chest popup models: on top of the chef id, tip and feed post kept by its own
 * base, it holds the chest groups, the summary ingredient list and a pantry map.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal abstract class ChefCollectIngredientsFromChestPopupModelBase<TChestsGroupModel> : ChefCollectIngredientsPopupModelBase where TChestsGroupModel : ChefChestsGroupModel
    {
        public readonly IReadOnlyList<TChestsGroupModel> ChestsGroups;
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> SummaryIngredients;
        /// <summary>
        /// Starts empty and, unlike the other fields, is neither readonly nor set by the
        /// constructor.
        /// </summary>
        public Dictionary<int, long> IngredientsInPantry = new Dictionary<int, long>();

        protected ChefCollectIngredientsFromChestPopupModelBase(
            int chefId,
            IReadOnlyList<TChestsGroupModel> chestsGroups,
            IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients,
            ChefExternalTipModel tipModel,
            FeedpostModel feedpostModel
        ) : base(chefId, tipModel, feedpostModel)
        {
            ChestsGroups = chestsGroups;
            SummaryIngredients = summaryIngredients;
        }
    }
}
