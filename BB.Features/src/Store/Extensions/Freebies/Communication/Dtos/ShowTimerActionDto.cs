/*
 * Holds the raw nextCollectTime number from a showTimer collect response.
 */
using Newtonsoft.Json;

namespace BB.Features.Store.Extensions.Freebies.Communication.Dtos
{
    internal class ShowTimerActionDto
    {
        [JsonProperty("nextCollectTime")]
        public long nextCollectTime;
    }
}
