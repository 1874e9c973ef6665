/*
 * Declares a disposable promo presenter that is initialized with a ContainerNode canvas and then
 * refreshed through UpdatePromotions.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMenuPromoPresenter : IDisposable
    {
        void Initialize(ContainerNode canvas);
        void UpdatePromotions();
    }
}
