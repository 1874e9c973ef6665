/*
 * One mini game target, described by three integers.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerMiniGameTargetDto
    {
        public int target;

        public int size;
        
        public int progression;
    }
}
