/*
 * Watering timers. Each flag compares its time against Time.Now on every read, so results change
 * as time passes without a new object.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenWatering
    {
        public readonly DateTime WateringCoolOffEndTime;
        public readonly DateTime AutoWateringEndTime;
        public readonly DateTime AutoWateringTurnOnTime;
        public readonly DateTime WateringMultiplierEndTime;
        public readonly ChefGardenWateringPromo Promo;

        public ChefGardenWatering(
            DateTime wateringCoolOffEndTime,
            DateTime autoWateringEndTime,
            DateTime autoWateringTurnOnTime,
            DateTime wateringMultiplierEndTime,
            ChefGardenWateringPromo promo)
        {
            WateringCoolOffEndTime = wateringCoolOffEndTime;
            AutoWateringEndTime = autoWateringEndTime;
            AutoWateringTurnOnTime = autoWateringTurnOnTime;
            WateringMultiplierEndTime = wateringMultiplierEndTime;
            Promo = promo;
        }

        /// <summary>
        /// Uses &lt;=, so watering is available at the exact moment the cool-off ends.
        /// </summary>
        public bool IsWateringAvailable => WateringCoolOffEndTime <= Time.Now;
        public bool IsAutoWateringEnabled => AutoWateringEndTime > Time.Now;
        /// <summary>
        /// TurnedOn is inclusive at its start time, while Enabled is false from AutoWateringEndTime
        /// onward. The two are checked separately.
        /// </summary>
        public bool IsAutoWateringTurnedOn => AutoWateringTurnOnTime <= Time.Now;
        public bool IsWateringMultiplierEnabled => WateringMultiplierEndTime > Time.Now;
    }
}
