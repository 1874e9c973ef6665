/*
 * Request payload for a bingo call, naming the user and the round.
 */
using BB.Messaging;

namespace BB.Features.Pvp.Duel.Communication.Requests {
    public class PvpBingoCallRequest : MessagingServiceRequest {
        public string userId;
        public string roundId;
    }
}
