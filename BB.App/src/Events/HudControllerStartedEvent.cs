/*
 * A marker event with no data; the private constructor means callers always use the one shared
 * Default instance.
 */
using BB.Controllers;

namespace BB.App.Events
{
    public class HudControllerStartedEvent : IEvent
    {
        private HudControllerStartedEvent()
        {
        }
        public static readonly HudControllerStartedEvent Default = new HudControllerStartedEvent();
    }
}
