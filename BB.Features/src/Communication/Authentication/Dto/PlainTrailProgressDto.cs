/*
 * Current tier, milestone and progress.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailProgressDto
    {
        public int tier;
        public int milestone;
        public int progress;
    }
}
