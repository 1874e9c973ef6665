/*
 * Disposable trigger bound to a widget view that raises ShowTooltipTriggered and
 * HideTooltipTriggered.
 */
using BB.Features.TopPanel.Widgets.Piggy.Views;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyWidgetTooltipTrigger : IDisposable
    {
        event Action ShowTooltipTriggered;
        event Action HideTooltipTriggered;

        void SetWidgetView(IPiggyWidgetView view);
    }
}
