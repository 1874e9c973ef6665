/*
 * Disposable behaviour bound to a widget view through SetWidgetView, with TriggerShow and
 * TriggerHide beside the ShowTooltipRequested and HideTooltipRequested events.
 */
using BB.Features.TopPanel.Widgets.Piggy.Views;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyWidgetTooltipBehaviour : IDisposable
    {
        event Action ShowTooltipRequested;
        event Action HideTooltipRequested;

        void SetWidgetView(IPiggyWidgetView view);

        void TriggerShow();
        void TriggerHide();
    }
}
