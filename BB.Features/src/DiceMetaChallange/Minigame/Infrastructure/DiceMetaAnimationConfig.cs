/*
 * Animation timings in milliseconds, filled from JSON under the keys named in the attributes.
 */
using Newtonsoft.Json;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure
{
    internal class DiceMetaAnimationConfig
    {
        [JsonProperty("progressAnimDurationMs")]
        public int progressAnimDurationMs;
        
        [JsonProperty("tierStepDelayMs")]
        public int tierStepDelayMs;
    }
}
