/*
 * Activity flag, base URL and app key strings, platform and tier id numbers.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class OneRewardDto
    {
        public bool active;
        public string baseUrl;
        public string appKey;
        public int platform;
        public int tierId;
    }
}
