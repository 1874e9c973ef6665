/*
 * Skin name and big win type string.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class RoundStatusDto
    {
        public string skinName;
        public string bigWinType;
    }
}
