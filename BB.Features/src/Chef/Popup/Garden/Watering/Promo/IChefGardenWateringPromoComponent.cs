/*
 * Watering promo view. It shows the promo with a watering cooldown, updates the time before
 * expiry, and hides the promo.
 */
namespace BB.Features.Chef.Popup.Garden.Watering.Promo
{
    using System;

    internal interface IChefGardenWateringPromoComponent
    {
        void SetTimeBeforePromoExpires(TimeSpan timeSpan);

        void ShowPromo(TimeSpan wateringCoolDown);

        void HidePromo();
    }
}
