/*
 * Disposable garden tooltip with Show and Hide that raises its button click event.
 */
using System;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    public interface IChefBannersPanelFirstSeedReadyForWateringTooltipComponent : IDisposable
    {
        event Action GardenTooltipButtonClicked;
        void Show();
        void Hide();
    }
}
