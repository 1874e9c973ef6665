/*
 * Teaser timeout value.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingBoostTeaserDto
    {
        public int timeout;
    }
}
