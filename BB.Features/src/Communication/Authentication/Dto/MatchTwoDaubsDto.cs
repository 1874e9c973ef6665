/*
 * Art, sound and two dauber names plus a hidden-mode flag for a match-two-daubs round.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MatchTwoDaubsDto
    {
        public string gfx;
        public string sfx;
        public string dauber1;
        public string dauber2;
        public bool isHiddenMode;
    }
}
