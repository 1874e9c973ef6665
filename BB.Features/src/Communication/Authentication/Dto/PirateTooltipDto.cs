/*
 * Tooltip flag, timeout and a nullable minimum mode.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateTooltipDto
    {
        public bool show;
        public int timeout;
        public int? minMode;
    }
}
