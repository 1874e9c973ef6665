/*
 * Garden boosts panel that raises InfoButtonClicked, shows the boosters tooltip, and can be shown
 * or have its visibility set. It is disposable.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal interface IChefGardenBoostsPanelComponent : IDisposable
    {
        event Action InfoButtonClicked;
        void ShowBoostersTooltip();
        void SetVisibility(bool isVisible);
        void Show();
    }
}
