/*
 * A bundle of readonly values handed to the popup controller: the popup model, the settings that
 * decide auto-close and fast showing, and a chef id.
 */
namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefCollectIngredientsPopupControllerParameters<TPopupModel>
        where TPopupModel : ChefCollectIngredientsPopupModelBase
    {
        public readonly TPopupModel Model;

        public readonly ChefCollectIngredientsPopupSettings Settings;

        public readonly int ChefId;

        public ChefCollectIngredientsPopupControllerParameters(TPopupModel model, ChefCollectIngredientsPopupSettings settings, int chefId)
        {
            Model = model;
            Settings = settings;
            ChefId = chefId;
        }
    }
}
