/*
 * Decides whether AppSee is on by combining a dynamic-config flag with the featured-system AppSee
 * config. It also reads the API key once, at construction.
 */
using BB.Features.FeaturedSystem;
using DynamicConfig;
using JetBrains.Annotations;

namespace BB.Features.Analytics.AppSee
{
    [PublicAPI]
    public class AppSeeSettings
    {
        private readonly IFeaturedSystemGameConfigs _configs;

        public readonly bool EnabledInDynamicConfig;
        public readonly string ApiKey;

        /// <summary>
        /// All three conditions must hold, and they are evaluated on every read.
        /// </summary>
        public bool Enabled => EnabledInDynamicConfig && _configs.AppSee.IsAvailable && _configs.AppSee.Config.appseeEnabled;

        /// <summary>
        /// With this constructor EnabledInDynamicConfig stays false, so Enabled short-circuits to
        /// false before it reaches the null _configs.
        /// </summary>
        public AppSeeSettings()
        {
        }

        public AppSeeSettings(IDynamicConfig dynamicConfig, IFeaturedSystemGameConfigs configs)
        {
            _configs = configs;
            EnabledInDynamicConfig = dynamicConfig.Get<bool>("app_see:enabled");
            ApiKey = dynamicConfig.Get<string>("app_see:api_key");
        }
    }
}
