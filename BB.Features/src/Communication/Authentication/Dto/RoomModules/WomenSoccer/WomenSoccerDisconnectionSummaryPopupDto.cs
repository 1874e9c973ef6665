/*
 * A single integer duration for the disconnection summary popup.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerDisconnectionSummaryPopupDto
    {
        public int duration;
    }
}
