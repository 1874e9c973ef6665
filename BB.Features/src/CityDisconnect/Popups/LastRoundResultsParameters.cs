/*
 * Holds the summed coin, power-up, XP and room point totals for the last-round results popup.
 */
namespace BB.Features.CityDisconnect.Popups
{
    public class LastRoundResultsParameters : RoundResultParametersBase
    {
        public long CoinsSum;
        public long PowerupsSum;
        public long XpSum;
        public long RoomPointsSum;
    }
}
