/*
 * Base contract for garden spot views, typed by spot kind. Setup receives the spot, and Clicked
 * hands the same type back.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System;
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;

    internal interface IChefGardenSpotView<TSpot> : IContentView
        where TSpot : ChefGardenSpot
    {
        event Action<TSpot> Clicked;

        void Setup(TSpot spot);
    }
}
