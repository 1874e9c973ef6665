/*
 * Game config whose block flag is read leniently: true, 1 and "1" mean true, and everything else
 * means false.
 */
using BB.Features.Communication.Converters;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.FeaturedSystemConfiguration
{
    public class AccessConfig: GameConfigBase
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool block;
    }
}
