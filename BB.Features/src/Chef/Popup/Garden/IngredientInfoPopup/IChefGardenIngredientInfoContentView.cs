/*
 * Base content view for the ingredient info popup. ButtonClicked passes a ChefGardenSeed to its
 * handlers.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using System;
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;

    internal interface IChefGardenIngredientInfoContentView : IContentView
    {
        event Action<ChefGardenSeed> ButtonClicked;
    }
}
