/*
 * A stateless closing event; Default is a shared instance, though the public constructor allows
 * more to be created.
 */
using BB.Controllers;

namespace BB.Bingo.Room.Common.Events
{
    internal class RoomClosingEvent : IEvent
    {
        public RoomClosingEvent() { }
        public static readonly RoomClosingEvent Default = new RoomClosingEvent();
    }
}
