using LORNEREX.Features.FeaturedSystem.Dto;

namespace LORNEREX.Features.FeaturedSystem
{
    /// <summary>
    /// Game setting that switches summary end instrumentation on or off.
    /// </summary>
    public class SummaryEndInstrumentationConfig : GameConfigBase
    {
        public bool enabled;
    }
}
