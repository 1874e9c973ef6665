/*
 * Content view for the Nfc ingredient info popup, set up with a data binding, a nested ingredient
 * view and the popup view model.
 */
using BB.Assets;
using Monosyne.MVC;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
    internal interface IChefNfcIngredientInfoContentView : IContentView
    {
        void Setup(
            IDataViewBinding binding,
            IContentView ingredientView,
            ChefIngredientPopupViewModel chefIngredientPopupModel);
    }
}
