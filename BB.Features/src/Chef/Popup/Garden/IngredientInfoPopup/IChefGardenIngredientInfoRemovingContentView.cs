/*
 * Removing variant of the ingredient info content view. Setup receives the ingredient view, a data
 * binding and the removing view model in one call.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using BB.Assets;
    using Monosyne.MVC;

    internal interface IChefGardenIngredientInfoRemovingContentView : IChefGardenIngredientInfoContentView
    {
        void Setup(IContentView ingredientView, IDataViewBinding binding, ChefGardenIngredientInfoRemovingContentViewModel viewModel);
    }
}
