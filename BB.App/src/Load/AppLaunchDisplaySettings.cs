/*
 * Reads once, when constructed, whether the app should launch with the screen kept on, taken from
 * dynamic config.
 */
using DynamicConfig;

namespace BB.App.Load
{
    public class AppLaunchDisplaySettings
    {
        public AppLaunchDisplaySettings(IDynamicConfig dynamicConfig)
        {
            ShouldKeepScreenOn = dynamicConfig.Get<bool>("game:launch_with_screen_active");
        }

        public bool ShouldKeepScreenOn { get; }
    }
}
