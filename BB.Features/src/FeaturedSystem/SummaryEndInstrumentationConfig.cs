/*
 * Game config whose only setting is a boolean enabled flag.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem
{
    public class SummaryEndInstrumentationConfig : GameConfigBase
    {
        public bool enabled;
    }
}
