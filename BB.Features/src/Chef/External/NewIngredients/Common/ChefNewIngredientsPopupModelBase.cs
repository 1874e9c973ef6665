/*
 * Base data for a new-ingredients popup: a feedpost model fixed at construction, whose IsEmpty
 * hides the share checkbox, and a settable tip model that the tip display reads.
 */
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.NewIngredients.Common
{
    internal abstract class ChefNewIngredientsPopupModelBase
    {
        protected ChefNewIngredientsPopupModelBase(ChefExternalTipModel tipModel, FeedpostModel feedpostModel)
        {
            TipModel = tipModel;
            FeedpostModel = feedpostModel;
        }

        public ChefExternalTipModel TipModel { get; set; }
        public readonly FeedpostModel FeedpostModel;
    }
}
