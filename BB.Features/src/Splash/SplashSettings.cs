/*
 * Holds two persisted application settings: the last downloaded splash path and whether the
 * dynamic splash is enabled.
 */
using BB.Features.Settings;

namespace BB.Features.Splash
{
    public class SplashSettings
    {
        public readonly SettingProperty<string> LastSplashPath;
        public readonly SettingProperty<bool> IsDynamicSplashEnabled;

        public SplashSettings(ApplicationSetttingsProvider applicationSetttingsProvider)
        {
            // The defaults are no path and dynamic splash off, until the loader copies the remote
            // flag into IsDynamicSplashEnabled.
            LastSplashPath = applicationSetttingsProvider.GetOrCreateProperty("LastSplashPath", (string) null);
            IsDynamicSplashEnabled = applicationSetttingsProvider.GetOrCreateProperty("IsDynamicSplashEnabled", false);
        }
    }
}
