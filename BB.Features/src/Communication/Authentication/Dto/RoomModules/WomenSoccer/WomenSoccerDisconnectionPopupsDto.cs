/*
 * Pairs the entry and summary popup settings used on disconnection.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerDisconnectionPopupsDto
    {
        public WomenSoccerDisconnectionEntryPopupDto entry;

        public WomenSoccerDisconnectionSummaryPopupDto summary;
    }
}
