/*
 * Game configuration type that adds no fields beyond what GameConfigBase holds.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.FeaturedSystemConfiguration
{
    public class InstrumentationConfig : GameConfigBase
    {
    }
}
