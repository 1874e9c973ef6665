/*
 * Reads a free-round mode switcher config; KeepSelectedMode is true only when a config is loaded
 * and its useSelectedMode flag is set.
 */
namespace BB.Features.FeaturedSystem
{
    using BB.Features.FeaturedSystem.Dto;

    public class FreeRoundModeSwitcherConfig : GameConfigBase
    {
        public bool useSelectedMode;
    }

    public static class FeatureRoundModeSwitcherConfigExtensions
    {
        public static bool KeepSelectedMode(
            this GameConfigEntity<FreeRoundModeSwitcherConfig> config)
        {
            return config.IsAvailable && config.Config.useSelectedMode;
        }
    }
}
