/*
 * Messaging request to daub the square at an index for a round and user.
 */
using BB.Messaging;

namespace BB.Features.Pvp.Duel.Communication.Requests
{
    public class PvpSquareDaubRequest : MessagingServiceRequest
    {
        public int index;
        public string roundId;
        public string userId;
    }
}
