/*
 * Tooltip name with its display time.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameTooltipDto
    {
        public string name;
        public int display_time;
    }
}
