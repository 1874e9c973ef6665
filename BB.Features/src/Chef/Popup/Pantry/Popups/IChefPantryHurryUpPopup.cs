/*
 * Pantry hurry-up popup that is given an expiration date through SetData and yields a
 * ChefPantryHurryUpPopupResult.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal interface IChefPantryHurryUpPopup : IContentViewWithResult<ChefPantryHurryUpPopupResult>, ICancallable, IShowablePopup, IHidablePopup
    {
        void SetData(DateTime expirationDate);
    }
}
