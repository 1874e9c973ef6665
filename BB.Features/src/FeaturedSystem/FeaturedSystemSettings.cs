/*
 * Mirrors one feature flag in a property: the flag decides whether feature processing awaits its
 * continuation task. The property is refreshed whenever the flag facade reports a change, until
 * the object is disposed.
 */
using System;
using BB.Features.FeatureFlags;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemSettings : IFeaturedSystemSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string FeaturedSystemAwaitContinuationTaskFeature = "featured_system_await_continuation_task";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public FeaturedSystemSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            // Assigned before registering, because OnFeatureFlagChanged reads this field.
            _featureFlagsFacade = featureFlagsFacade;
            _featureFlagsFacade.RegisterObserver(this);

            AwaitContinuationTaskInFeatureProcessing = featureFlagsFacade.IsFeatureEnabled(FeaturedSystemAwaitContinuationTaskFeature);
        }

        public bool AwaitContinuationTaskInFeatureProcessing { get; private set; }

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            return featureFlag == FeaturedSystemAwaitContinuationTaskFeature;
        }

        public void OnFeatureFlagChanged(string featureFlag)
        {
            // Ignores the flag name it is given and simply re-reads the one observed flag.
            AwaitContinuationTaskInFeatureProcessing = _featureFlagsFacade.IsFeatureEnabled(FeaturedSystemAwaitContinuationTaskFeature);
        }

        public void Dispose()
        {
            // Stops the change notifications started in the constructor.
            _featureFlagsFacade.UnregisterObserver(this);
        }
    }
}
