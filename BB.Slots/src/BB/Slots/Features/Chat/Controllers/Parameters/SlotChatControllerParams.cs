/*
 * Carries the room info that the slot chat controller reads when it initializes.
 */
using BB.Messaging;

namespace BB.Slots.Features.Chat.Controllers.Parameters
{
    internal class SlotChatControllerParams
    {
        public RoomInfo RoomInfo;
    }
}
