/*
 * Gifting button that takes an item view model, raises Clicked, is blocked through a disposable
 * handle and animates a badge.
 */
using System;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientGiftingButtonComponent
    {
        event Action Clicked;

        void SetData(ChefIngredientInfoPopupItemViewModel model);

        IDisposable Block();

        void AnimateBadge();
    }
}
