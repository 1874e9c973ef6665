/*
 * Extends the menu dish promo banner component with IDisposable, a switch to animation mode and a
 * promo animation. It declares no static-mode switch.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefMainMenuDishPromoComponent
        : IChefMenuDishPromoBannerComponent, IDisposable
    {
        void ToAnimationMode();
        void AnimatePromo();
    }
}
