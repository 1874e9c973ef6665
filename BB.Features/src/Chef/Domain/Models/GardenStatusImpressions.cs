/*
 * Holds a single string constant used as the not-planted tooltip impression key.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal static class GardenStatusImpressions
    {
        public const string ShouldShowNotPlantedTooltip = "shouldShowNotPlantedFeatureAreaTooltip";
    }
}
