/*
 * One entry of the update message's updates array, describing a single mode.
 */
namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    public class BigWinJackpotModeUpdateModel
    {
        public long timestamp;
        public int targetMode;

        public int meter;
        public float rate;
    }
}
