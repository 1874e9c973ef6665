/*
 * A tutorial popup switch with an integer duration.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerTutorialPopupDto
    {
        public bool enabled;
        
        public int duration;
    }
}
