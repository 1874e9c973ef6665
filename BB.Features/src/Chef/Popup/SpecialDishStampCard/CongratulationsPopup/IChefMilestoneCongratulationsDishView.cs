/*
 * Dish view in the milestone congratulations popup, filled from a dish view model and owning
 * disposable resources.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup
{
    internal interface IChefMilestoneCongratulationsDishView : IContentView, IDisposableOwner, IDisposable
    {
        void SetData(ChefMilestoneCongratulationsDishViewModel model);
    }
}
