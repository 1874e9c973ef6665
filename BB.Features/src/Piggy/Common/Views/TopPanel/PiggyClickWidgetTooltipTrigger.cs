/*
 * Turns clicks on the piggy widget into ShowTooltipTriggered; it never raises
 * HideTooltipTriggered. Both events start with empty handlers, so they can be raised without a
 * null check.
 */
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.Utils;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    internal class PiggyClickWidgetTooltipTrigger : IPiggyWidgetTooltipTrigger
    {
        public event Action ShowTooltipTriggered = () => { };
        public event Action HideTooltipTriggered = () => { };

        private IPiggyWidgetView _widget;

        public void SetWidgetView(IPiggyWidgetView view)
        {
            _widget = view;
            _widget.Clicked += WidgetOnClicked;
        }

        private void WidgetOnClicked()
        {
            ShowTooltipTriggered();
        }

        /// <summary>
        /// SetWidgetView must run first, or _widget is null here.
        /// </summary>
        public void Dispose()
        {
            _widget.Clicked -= WidgetOnClicked;
        }
    }
}
