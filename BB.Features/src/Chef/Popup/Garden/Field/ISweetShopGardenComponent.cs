/*
 * Extends IChefGardenComponent with disposal and one action builder. That builder animates
 * watering for a planted spot, using an ingredient view, a multiplier flag and the UI config.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System;
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Actions;

    internal interface ISweetShopGardenComponent : IChefGardenComponent, IDisposable
    {
        AbstractAction GetAnimatePlantedSpotWateringAction(ChefGardenPlantedSpot spot, IContentView ingredientView, bool isWateringMultiplierEnabled, ChefGardenUiConfig config);
    }
}
