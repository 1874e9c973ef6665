/*
 * Current milestone and points.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingProgressDto
    {
        public int milestone;
        public int points;
    }
}
