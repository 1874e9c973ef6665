/*
 * Declares a dish ingredient content view that owns disposables and is filled from a
 * ChefIngredientKitchenViewModel.
 */
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients
{
    internal interface IChefMainMenuDishIngredientView : IContentView, IDisposableOwner
    {
        void SetData(ChefIngredientKitchenViewModel model);

        /// <summary>
        /// Takes a destination and a placeholder node and returns an IDisposable, which the caller
        /// owns and must dispose.
        /// </summary>
        IDisposable ExtractLayers(
            ContainerNode destination, 
            ContainerNode placeholder);
    }
}
