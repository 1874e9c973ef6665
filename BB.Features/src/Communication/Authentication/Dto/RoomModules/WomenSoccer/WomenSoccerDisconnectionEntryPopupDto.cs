/*
 * A single integer duration for the disconnection entry popup.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerDisconnectionEntryPopupDto
    {
        public int duration;
    }
}
