/*
 * Game config whose enabled flag is read through JankyBoolConverter instead of default bool
 * parsing.
 */
using BB.Features.Communication.Converters;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.GiftCenter.FeaturedSystemConfiguration
{
    public class GiftCenterTutorialConfig : GameConfigBase
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool enabled;
    }
}
