/*
 * Daub-to-collect module: asset names, dauber name and a collected count.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DaubToCollectDto
    {
        public string gfx;

        public string sfx;

        public string dauber;

        public int collected;
    }
}
