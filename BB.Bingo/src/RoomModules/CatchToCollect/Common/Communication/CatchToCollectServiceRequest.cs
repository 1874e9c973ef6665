/*
 * Message payload for a CatchToCollect daub: the card id and the square number on that card.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.CatchToCollect.Common.Communication {
    internal class CatchToCollectServiceRequest : MessagingServiceRequest {
        public int cardId;
        public int square;
    }
}
