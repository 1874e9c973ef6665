/*
 * A side panel event carrying the new room name as a readonly string.
 */
using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    public class ChangeRoomNameEvent : ISidePanelEvent
    {
        public readonly string RoomName;

        public ChangeRoomNameEvent(string roomName)
        {
            RoomName = roomName;
        }
    }
}
