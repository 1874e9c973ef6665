/*
 * Event without data, raised through the shared Default instance. Its constructor is protected, so
 * only subclasses can create other instances.
 */
using BB.Controllers;

namespace BB.Features.TopPanel.Widgets.Common.Event
{
    public class ShowWidgetEvent : IEvent
    {
        public static readonly ShowWidgetEvent Default = new ShowWidgetEvent();

        protected ShowWidgetEvent()
        {
        }
    }
}
