/*
 * Popup model for collecting ingredients from chests with shuffling. It adds the shuffle state to
 * the common chest-popup data of chef id, chest groups, summary ingredients, tip and feed post.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    using System.Collections.Generic;

    using BB.Features.Chef.External.CollectIngredients.Common;

    internal class ChefCollectIngredientsFromChestWithShufflePopupModel : ChefCollectIngredientsFromChestPopupModelBase<ChefChestsGroupWithShuffleModel>
    {
        /// <summary>
        /// The shuffle counters the controller reads to decide on auto-close, confirmation and
        /// analytics.
        /// </summary>
        public readonly ChefIngredientShufflesModel ShufflesModel;

        public ChefCollectIngredientsFromChestWithShufflePopupModel(
            int chefId,
            IReadOnlyList<ChefChestsGroupWithShuffleModel> chestsGroups,
            IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients,
            ChefIngredientShufflesModel shufflesModel,
            Tips.Models.ChefExternalTipModel tipModel,
            Features.Feed.Model.FeedpostModel feedpostModel)
            : base(chefId, chestsGroups, summaryIngredients, tipModel, feedpostModel)
        {
            ShufflesModel = shufflesModel;
        }
    }
}
