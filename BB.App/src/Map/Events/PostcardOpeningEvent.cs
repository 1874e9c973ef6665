/*
 * The constructor is private, so Default is the only instance of this event.
 */
using BB.Controllers;

namespace BB.App.Map.Events
{
    public class PostcardOpeningEvent : IEvent
    {
        PostcardOpeningEvent()
        {
        }

        public static readonly PostcardOpeningEvent Default = new PostcardOpeningEvent();
    }
}
