/*
 * Game config with a plain bool, read by the default bool handling rather than JankyBoolConverter.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.FeaturedSystemConfiguration
{
    public class AppSeeConfig: GameConfigBase
    {
        public bool appseeEnabled;
    }
}
