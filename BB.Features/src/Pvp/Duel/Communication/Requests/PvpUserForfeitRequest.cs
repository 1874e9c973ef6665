/*
 * Messaging request naming the user and the round to forfeit.
 */
using BB.Messaging;

namespace BB.Features.Pvp.Duel.Communication.Requests
{
    public class PvpUserForfeitRequest : MessagingServiceRequest
    {
        public string userId;
        public string roundId;
    }
}
