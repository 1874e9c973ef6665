/*
 * Declares a promo banner view that can display or clear a DishPromoModel, switch to an expired
 * state and write a TimeSpan as countdown text. It also exposes an IFramePulse.
 */
using System;
using BB.Features.Chef.Domain.Models;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefDishDescriptionPromoBannerComponent
    {
        IFramePulse FramePulse { get; }

        void SetPromoExpired();

        void DisplayPromo(DishPromoModel promo);

        void ClearPromo();

        void UpdateCountdownText(TimeSpan timeSpan);
    }
}
