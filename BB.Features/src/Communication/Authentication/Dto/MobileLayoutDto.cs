/*
 * Tooltip flag and millisecond timeout for mobile layout.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MobileLayoutDto
    {
        public bool showTooltip;
        public int timeoutMs;
    }
}
