/*
 * Tooltip enable flag.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingBoostTooltipDto
    {
        public bool enabled;
    }
}
