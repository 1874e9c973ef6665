/*
 * Internal messaging request that sends an emotion id for a round and user.
 */
using BB.Messaging;

namespace BB.Features.Pvp.Duel.Communication.Requests
{
    internal class PvpSendChatMessageDto : MessagingServiceRequest
    {
        public int emotionId;
        public string roundId;
        public string userId;
    }
}
