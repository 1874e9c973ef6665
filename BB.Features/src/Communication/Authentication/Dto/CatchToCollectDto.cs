/*
 * Carries the catch-to-collect settings: asset names as strings, int entity keys and a
 * warning-view switch, with no behaviour.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class CatchToCollectDto
    {
        public string gfx;

        public string sfx;

        public string dauber;

        public int[] entityKeys;

        public bool isWarningViewEnabled;
    }
}
