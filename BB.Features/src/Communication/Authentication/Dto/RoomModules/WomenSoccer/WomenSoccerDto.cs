/*
 * Root data for the women soccer module. It joins the skin name, tiers, progress, mini game, boost
 * and disconnection popups with the pre-round widget type.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerDto
    {
        public string skinName;

        public WomenSoccerTierDto[] tiers;
        
        public WomenSoccerProgressDto progress;

        public WomenSoccerMiniGameDto miniGame;

        public WomenSoccerBoostDto boost;

        public WomenSoccerDisconnectionPopupsDto disconnectionPopup;

        public PreRoundWidgetType widgetType;
    }
}
