/*
 * Maps widget input to tooltip events. Clicks and hover-in raise ShowTooltipTriggered, hover-out
 * raises HideTooltipTriggered, and any other button event is ignored.
 */
using BB.Features.TopPanel.Widgets.Piggy.Views;
using Monosyne.Events;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    internal class PiggyHoverWidgetTooltipTrigger : IPiggyWidgetTooltipTrigger
    {
        public event Action ShowTooltipTriggered = () => { };
        public event Action HideTooltipTriggered = () => { };

        private IPiggyWidgetView _widget;

        public void SetWidgetView(IPiggyWidgetView view)
        {
            _widget = view;
            _widget.Clicked += WidgetOnClicked;
            _widget.Button.EventOccured += ButtonOnEventOccured;
        }

        private void WidgetOnClicked()
        {
            ShowTooltipTriggered();
        }

        /// <summary>
        /// Only HoverEvent matters, and its Hover flag picks the direction. Entering the button
        /// shows the tooltip and leaving it hides it.
        /// </summary>
        private void ButtonOnEventOccured(WidgetNode widget, Event e)
        {
            if (e is HoverEvent hoverEvent)
            {
                if (hoverEvent.Hover)
                {
                    ShowTooltipTriggered();
                }
                else
                {
                    HideTooltipTriggered();
                }
            }
        }

        /// <summary>
        /// Both subscriptions made in SetWidgetView are removed here, so SetWidgetView must have
        /// run first.
        /// </summary>
        public void Dispose()
        {
            _widget.Clicked -= WidgetOnClicked;
            _widget.Button.EventOccured -= ButtonOnEventOccured;
        }
    }
}
