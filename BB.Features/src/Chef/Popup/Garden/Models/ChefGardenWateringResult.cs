/*
 * Pairs the updated watering timers with a spots list; the constructor stores both exactly as
 * given.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Garden.Models
{
    internal class ChefGardenWateringResult
    {
        public readonly ChefGardenWatering Watering;
        public readonly IReadOnlyList<ChefGardenSpot> Spots;

        public ChefGardenWateringResult(ChefGardenWatering watering, IReadOnlyList<ChefGardenSpot> spots)
        {
            Watering = watering;
            Spots = spots;
        }
    }
}
