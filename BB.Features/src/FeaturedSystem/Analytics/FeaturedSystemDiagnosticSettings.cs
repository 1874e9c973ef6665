/*
 * Supplies the diagnostic settings. The enabled flag is queried through the flags facade on every
 * read. The cancellation delay in milliseconds is read once from dynamic config at construction
 * and defaults to 500, so later config changes do not reach an existing instance.
 */
using BB.Features.FeatureFlags;
using DynamicConfig;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Analytics
{
    public sealed class FeaturedSystemDiagnosticSettings : IFeaturedSystemDiagnosticSettings
    {
        private const string FeaturedSystemDiagnosticEnabledFeatureName = "featured_system_diagnostic_enabled";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public int EstimatedCancellationDelayMs { get; }

        public bool IsFeatureEnabled => _featureFlagsFacade.IsFeatureEnabled(FeaturedSystemDiagnosticEnabledFeatureName);

        public FeaturedSystemDiagnosticSettings(
            IFeatureFlagsFacade featureFlagsFacade,
            IDynamicConfig dynamicConfig)
        {
            _featureFlagsFacade = featureFlagsFacade;
            EstimatedCancellationDelayMs = dynamicConfig.GetOrDefault("featured_system:estimated_cancellation_delay_ms", 500);
        }
    }
}
