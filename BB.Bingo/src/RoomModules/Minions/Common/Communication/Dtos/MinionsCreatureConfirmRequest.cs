/*
 * Messaging request carrying a card and creature id, sent for release and die confirmations.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsCreatureConfirmRequest : MessagingServiceRequest {
        public int cardId;
        public int creatureId;
    }
}
