/*
 * Holds fast-forward options.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class RoundSummaryOptionsDto
    {
        public FastForwardDto fastForward;
    }
}
