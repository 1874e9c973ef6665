/*
 * Reads the preloading switch from dynamic config once at construction, so this instance does not
 * see later config changes.
 */
using DynamicConfig;

namespace BB.Features.FeaturedSystem.Preloading.Settings
{
    public class FeaturedSystemPreloadingSettings : IFeaturedSystemPreloadingSettings
    {
        public FeaturedSystemPreloadingSettings(IDynamicConfig dynamicConfig)
        {
            IsPreloadingEnabled = dynamicConfig.Get<bool>("featured_system:preloading_enabled");
        }

        public bool IsPreloadingEnabled { get; }
    }
    
}
