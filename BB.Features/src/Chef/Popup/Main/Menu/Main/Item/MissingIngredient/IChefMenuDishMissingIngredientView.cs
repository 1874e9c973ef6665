/*
 * Declares a missing-ingredient content view that owns disposables and is filled from its view
 * model.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient
{
    internal interface IChefMenuDishMissingIngredientView : IContentView, IDisposableOwner
    {
        void SetData(ChefMainMenuDishMissingIngredientViewModel model);
    }
}
