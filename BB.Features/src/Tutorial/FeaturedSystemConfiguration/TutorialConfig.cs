/*
 * Game config that adds a showSkipTutorial flag, which is read from JSON through a custom bool
 * converter.
 */
using BB.Features.Communication.Converters;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.Tutorial.FeaturedSystemConfiguration
{
    public class TutorialConfig : GameConfigBase
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool showSkipTutorial;
    }
}
