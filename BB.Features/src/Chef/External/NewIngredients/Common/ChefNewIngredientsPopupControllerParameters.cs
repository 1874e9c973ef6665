/*
 * Read-only bundle passed to the popup controller base: the popup model, the settings that supply
 * the auto-close flag and interval, and a chef id, all set in the constructor.
 */
using BB.Features.Chef.External.NewIngredients.LoadStatistic;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.NewIngredients.Common
{
    internal class ChefNewIngredientsPopupControllerParameters<TPopupModel> where TPopupModel : ChefNewIngredientsPopupModelBase
    {
        public readonly TPopupModel Model;
        public readonly ChefNewIngredientsPopupSettings Settings;
        public readonly int ChefId;

        public ChefNewIngredientsPopupControllerParameters(TPopupModel model, ChefNewIngredientsPopupSettings settings, int chefId)
        {
            Model = model;
            Settings = settings;
            ChefId = chefId;
        }
    }
}
