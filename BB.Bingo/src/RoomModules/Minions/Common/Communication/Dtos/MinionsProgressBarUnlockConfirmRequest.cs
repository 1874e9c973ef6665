/*
 * Messaging request confirming a progress bar unlock for one card.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsProgressBarUnlockConfirmRequest : MessagingServiceRequest {
        public int cardId;
    }
}
