/*
 * Reads the messaging feature flag once, at construction, and exposes it as a fixed property.
 * Picking up a later change to the flag requires a new instance.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.BingoPoints.BingoPointsService.Zuul
{
    class ZuulBingoPointsServiceSettings : IZuulBingoPointsServiceSettings
    {
        private const string BingoPointsViaMessagingFeature = "friend_points_via_messaging";

        public ZuulBingoPointsServiceSettings(IFeatureFlagsFacade facade)
        {
            GetBingoPointsViaMessagingEnabled = facade.IsFeatureEnabled(BingoPointsViaMessagingFeature);
        }

        public bool GetBingoPointsViaMessagingEnabled { get; }
    }
}
