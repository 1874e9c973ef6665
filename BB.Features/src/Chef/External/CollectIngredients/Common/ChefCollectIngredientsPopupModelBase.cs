/*
 * Shared data for collect-ingredients popups: the chef id and the feedpost are fixed at
 * construction, while the tip stays settable; the controller shows a tip only when it is a dish
 * tip.
 */
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal abstract class ChefCollectIngredientsPopupModelBase
    {
        public readonly int ChefId;

        public readonly FeedpostModel FeedpostModel;

        public ChefExternalTipModel TipModel { get; set; }

        protected ChefCollectIngredientsPopupModelBase(int chefId, ChefExternalTipModel tipModel, FeedpostModel feedpostModel)
        {
            ChefId = chefId;
            TipModel = tipModel;
            FeedpostModel = feedpostModel;
        }
    }
}
