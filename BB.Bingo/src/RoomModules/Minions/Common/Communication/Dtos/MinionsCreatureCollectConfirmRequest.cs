/*
 * Collect confirmation: the card and creature ids from the base request, plus the collected cell
 * index.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsCreatureCollectConfirmRequest : MinionsCreatureConfirmRequest {
        public int cellIndex;
    }
}
