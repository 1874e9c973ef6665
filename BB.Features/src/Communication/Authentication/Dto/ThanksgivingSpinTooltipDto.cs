/*
 * Spin tooltip flag and duration.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingSpinTooltipDto
    {
        public bool enabled;
        public int duration;
    }
}
