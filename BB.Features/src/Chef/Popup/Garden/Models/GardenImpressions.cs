/*
 * Constant impression keys for the garden, shared so callers use identical strings.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    internal static class GardenImpressions
    {
        public const string ShouldShowBulkPlanting = "shouldShowGardenBulkPlantingImpression";
        public const string BoostAreaShownOnTutorial = "boostAreaShownOnTutorial";
    }
}
