/*
 * Event-bus chat message that carries only an emotion id.
 */
using BB.EventBus;

namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpChatMessageReceivedDto : IEventBusEvent
    {
        public int emotionId;
    }
}
