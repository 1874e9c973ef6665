/*
 * Unsigned random seed plus session and user id strings.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlatformDto
    {
        public uint randomSeed;
        public string sessionId;
        public string userId;
    }
}
