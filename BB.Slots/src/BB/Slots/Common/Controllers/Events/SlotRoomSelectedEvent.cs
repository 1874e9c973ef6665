/*
 * Event carrying a room name; the preloader bubbles it right after a successful room connection.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class SlotRoomSelectedEvent : IEvent
    {
        public readonly string RoomName;

        public SlotRoomSelectedEvent(string roomName)
        {
            RoomName = roomName;
        }
    }
}
