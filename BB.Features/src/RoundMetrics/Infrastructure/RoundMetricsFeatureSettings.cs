/*
 * Reads the end-round async metrics feature flag once, in the constructor, and exposes it as
 * IsActive, so one instance keeps that first value.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.RoundMetrics.Infrastructure
{
    public class RoundMetricsFeatureSettings: IRoundMetricsFeatureSettings
    {
        private const string EndRoundAsyncMetricsEnabled = "end_round_async_metrics_enabled"; 
        
        public RoundMetricsFeatureSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            IsActive = featureFlagsFacade.IsFeatureEnabled(EndRoundAsyncMetricsEnabled);
        }
        
        public bool IsActive { get; }
    }
}
