/*
 * Reads the AppsFlyer key and the ad-tracking opt-out flag from dynamic config once, at
 * construction.
 */
using DynamicConfig;

namespace BB.Features.Analytics.AppsFlyer
{
    public class AppsFlyerSettings
    {
        public readonly string AppsFlyerKey;
        public readonly bool DisableAdTracking;

        public AppsFlyerSettings(IDynamicConfig config)
        {
            AppsFlyerKey = config.Get<string>("apps_flyer:key");
            DisableAdTracking = config.Get<bool>("apps_flyer:disable_ad_tracking");
        }
    }
}
