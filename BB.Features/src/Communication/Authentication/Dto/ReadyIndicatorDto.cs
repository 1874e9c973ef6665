/*
 * Enable flag and millisecond delay for a ready indicator.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ReadyIndicatorDto
    {
        public bool isEnabled;
        public int delayMs;
    }
}
