/*
 * Payload of the jackpot update message: an array of per-mode updates.
 */
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Dto
{
    public class BigWinJackpotUpdateDataDto
    {
        public BigWinJackpotModeUpdateModel[] updates;
    }
}
