/*
 * Release message for one creature on a card square, carrying bar size, amount and cool-down
 * length.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsReleaseDto {
        public int cardId;
        public int squareIndex;
        public int creatureId;
        public int barSize;
        public int amount;
        public int coolDownLength;
    }
}
