/*
 * Declares two card update message payloads that share card count, power-up flags, card entries
 * and round id. The power-up variant adds a power-up type string and a PowerUpsParamsDto parameter
 * block. Card entries reuse BingoCardRequestDataModel from the daub request.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Messaging;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Communication
{
    internal class BingoCardUpdateServiceRequest : MessagingServiceRequest
    {
        public int numCards;
        public bool powerUpUsed;
        public bool powerUpAutoReleased;
        public BingoCardRequestDataModel[] cards;
        public string roundId;
    }

    internal class BingoPowerUpCardUpdateServiceRequest : MessagingServiceRequest
    {
        public int numCards;
        public bool powerUpUsed;
        public bool powerUpAutoReleased;
        public string powerUpType;
        public BingoCardRequestDataModel[] cards;
        public PowerUpsParamsDto powerUpParams;
        public string roundId;
    }
}
