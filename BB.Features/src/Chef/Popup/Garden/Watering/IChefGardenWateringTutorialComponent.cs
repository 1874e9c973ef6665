/*
 * Disposable watering tutorial component. The first and second ready tooltips have paired show and
 * hide calls, while the two explanation tooltips only have show calls.
 */
namespace BB.Features.Chef.Popup.Garden.Watering
{
    using System;

    internal interface IChefGardenWateringTutorialComponent : IDisposable
    {
        void ShowFirstWateringReadyTooltip();

        void HideFirstWateringReadyTooltip();

        void ShowSecondWateringReadyTooltip();

        void HideSecondWateringReadyTooltip();

        void ShowWateringExplanationTooltip();

        void ShowAutoWateringExplanationTooltip();
    }
}
