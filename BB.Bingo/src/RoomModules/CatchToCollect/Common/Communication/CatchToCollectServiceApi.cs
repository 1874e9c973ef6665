/*
 * Sends a daub request for a CatchToCollect jumper to the server through the messenger taken from
 * the messaging service. The request carries the card id and square number.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.CatchToCollect.Common.Communication {
    internal class CatchToCollectServiceApi : ICatchToCollectServiceApi {
        /// <summary>
        /// Message id under which the daub request is sent.
        /// </summary>
        private const string JumperDaubRequestId = "CATCH_BIRD";

        private readonly IMessenger _messenger;

        public CatchToCollectServiceApi(IMessagingService messagingService) {
            _messenger = messagingService.Messenger;
        }

        public void SendCatchToCollectDaub(int cardId, int squareNumber) {
            var request = new CatchToCollectServiceRequest {
                cardId = cardId,
                square = squareNumber
            };
            _messenger.Send(JumperDaubRequestId, request);
        }
    }
}
