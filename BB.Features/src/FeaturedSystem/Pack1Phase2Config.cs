/*
 * Game config with a boolean flag read through JankyBoolConverter and an integer summaryVersion.
 */
namespace BB.Features.FeaturedSystem
{
    using BB.Features.Communication.Converters;
    using BB.Features.FeaturedSystem.Dto;
    using Newtonsoft.Json;

    public class Pack1Phase2Config : GameConfigBase
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool gcTrsBanner;

        public int summaryVersion;
    }
}
