/*
 * Progress bar update carrying a card id and an amount.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsProgressBarUpdateDto {
        public int cardId;
        public int amount;
    }
}
