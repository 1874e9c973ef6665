/*
 * Promo carrying a watering cooldown and an expiry time. IsActive rechecks against Time.Now on
 * every read and becomes false at exactly ExpirationTime.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenWateringPromo
    {
        public readonly TimeSpan WateringCoolDown;
        public readonly DateTime ExpirationTime;

        public ChefGardenWateringPromo(TimeSpan wateringCoolDown, DateTime expirationTime)
        {
            WateringCoolDown = wateringCoolDown;
            ExpirationTime = expirationTime;
        }

        public bool IsActive => ExpirationTime > Time.Now;
    }
}
