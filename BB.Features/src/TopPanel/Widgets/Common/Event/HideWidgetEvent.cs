/*
 * Event without data, raised through the shared Default instance. Its constructor is protected, so
 * only subclasses can create other instances.
 */
using BB.Controllers;

namespace BB.Features.TopPanel.Widgets.Common.Event
{
    public class HideWidgetEvent : IEvent
    {
        public static readonly HideWidgetEvent Default = new HideWidgetEvent();

        protected HideWidgetEvent()
        {
        }
    }
}
