/*
 * Reads the preloading flag from dynamic config once, in the constructor, so later config changes
 * do not reach an existing instance.
 */
using DynamicConfig;

namespace BB.Features.StyleUi.Common.Settings
{
    public class StyleUiPreloadingSettings : IStyleUiPreloadingSettings
    {
        private readonly bool _isPreloadingEnabled;

        public StyleUiPreloadingSettings(IDynamicConfig dynamicConfig)
        {
            _isPreloadingEnabled = dynamicConfig.Get<bool>("styleui:preloading_enabled");
        }

        public bool IsPreloadingEnabled => _isPreloadingEnabled;
    }
}
