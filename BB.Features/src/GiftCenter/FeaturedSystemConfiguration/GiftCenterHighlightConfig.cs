/*
 * Game config entry with one enabled flag, read through JankyBoolConverter instead of Newtonsoft's
 * default boolean handling.
 */
using BB.Features.Communication.Converters;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.GiftCenter.FeaturedSystemConfiguration
{
    public class GiftCenterHighlightConfig : GameConfigBase
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool enabled;
    }
}
