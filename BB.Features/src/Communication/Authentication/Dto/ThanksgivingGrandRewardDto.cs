/*
 * Grand reward tooltip duration.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingGrandRewardDto
    {
        public int duration;
    }
}
