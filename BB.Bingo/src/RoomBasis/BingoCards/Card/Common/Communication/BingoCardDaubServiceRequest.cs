/*
 * Declares the message payload for a daub request. It holds round-level fields plus an array of
 * per-card entries, each with the card id, plain daub numbers and detailed daubed squares.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Messaging;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Communication
{
    internal class BingoCardDaubServiceRequest : MessagingServiceRequest
    {
        public bool powerUpUsed;
        public int numCards;
        public BingoCardRequestDataModel[] cards;
        public string roundId;
    }

    internal class BingoCardRequestDataModel : MessagingServiceRequest
    {
        public int cardId;
        public int[] daubs;
        public BingoCardDaubRequestDataModel[] daubedSquares;
    }
}
