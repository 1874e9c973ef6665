/*
 * Mini game settings: target lists with and without the booster, aiming and shot limits, tooltip
 * and tutorial popups, and an integer mode.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerMiniGameDto
    {
        public WomenSoccerMiniGameTargetDto[] targets;
        
        public WomenSoccerMiniGameTargetDto[] targetsWithBooster;
        
        public float aimSpeed;
        
        public int shotsLeft;
        
        public int shotTimeLimit;
        
        public bool boostActivated;
        
        public WomenSoccerShotTooltipDto shotTooltip;
        
        public WomenSoccerTutorialPopupDto tutorialPopup;
        
        public int mode;
    }
}
