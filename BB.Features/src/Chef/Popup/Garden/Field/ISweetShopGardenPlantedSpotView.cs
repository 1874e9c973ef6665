/*
 * Adds a GetWaterAction overload that also takes the ingredient view, multiplier flag and UI
 * config. The inherited overload that takes only the spot is still available.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Actions;

    internal interface ISweetShopGardenPlantedSpotView : IChefGardenPlantedSpotView
    {
        AbstractAction GetWaterAction(ChefGardenPlantedSpot spot, IContentView ingredientView, bool isWateringMultiplierEnabled, ChefGardenUiConfig config);
    }
}
