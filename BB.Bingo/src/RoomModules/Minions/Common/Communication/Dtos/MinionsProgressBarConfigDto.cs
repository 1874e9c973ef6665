/*
 * Progress bar size for one card, listed inside the card configs message.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsProgressBarConfigDto {
        public int cardId;
        public int size;
    }
}
