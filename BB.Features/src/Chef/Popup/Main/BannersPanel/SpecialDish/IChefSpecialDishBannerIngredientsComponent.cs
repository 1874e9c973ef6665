/*
 * Disposable component that shows the special dish banner's ingredients from an array of kitchen
 * ingredient view models and raises an info-button event.
 */
using System;
using BB.Features.Chef.Popup.Main.IngredientsBar;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal interface IChefSpecialDishBannerIngredientsComponent : IDisposable
    {
        public event Action InfoButtonClicked;

        public void SetIngredients(ChefIngredientKitchenViewModel[] ingredientModels);
    }
}
