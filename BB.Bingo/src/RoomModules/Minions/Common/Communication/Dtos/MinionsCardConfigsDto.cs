/*
 * Card configuration message: a maximum minion count plus per-card progress bar sizes.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsCardConfigsDto {
        public int maxMinions;
        public MinionsProgressBarConfigDto[] progressBarConfigs;
    }
}
