/*
 * Disposable gifting section that takes an item view model and can show a tooltip.
 */
using System;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientGiftingComponent : IDisposable
    {
        void SetData(ChefIngredientInfoPopupItemViewModel model);
        void ShowTooltip();
    }
}
