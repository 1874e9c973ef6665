/*
 * Extends the garden watering presenter with disposal and a call that shows the explanation
 * tooltip only when needed.
 */
namespace BB.Features.Chef.Popup.Garden.Watering
{
    using System;

    internal interface IFamilyReunionGardenWateringPresenter : IChefGardenWateringPresenter, IDisposable
    {
        void ShowWateringExplanationTooltipIfNeeded();
    }
}
