/*
 * Tooltip visibility flag together with its timeout value, both read straight from JSON.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningTooltipDto
    {
        public bool show;
        public int timeout;
    }
}
