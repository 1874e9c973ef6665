/*
 * Exposes the bingo points switches. Whether the zuul friends points service is enabled is read
 * once from dynamic config in the constructor. The three removal-phase flags are queried from the
 * feature flags facade each time they are read.
 */
using BB.Features.FeatureFlags;
using global::DynamicConfig;

namespace BB.Features.BingoPoints
{
    internal class BingoPointsSettings : IBingoPointsSettings
    {
        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public BingoPointsSettings(IDynamicConfig dynamicConfig, IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;

            ZuulServiceEnabled = dynamicConfig.Get<bool>("zuul_services:friends_points_service:enabled");
        }

        public bool ZuulServiceEnabled { get; }

        public bool IsCloseBannerActive => _featureFlagsFacade.IsFeatureEnabled("remove_friend_points_phase1_enabled");
        
        public bool IsFeatureClosedNotificationActive => _featureFlagsFacade.IsFeatureEnabled("remove_friend_points_phase2_enabled");

        public bool IsFeatureDisabled => _featureFlagsFacade.IsFeatureEnabled("remove_friend_points_phase3_enabled");
    }
}
