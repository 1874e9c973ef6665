/*
 * Holds whether the legacy BCS implementation is in use, tracking the flag in the feature-flags
 * facade. The constructor registers as an observer and reads the current value. Changes to this
 * flag alone refresh it, and Dispose unregisters the observer.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.SelectBundles
{
    public class SelectBundlesSettings : ISelectBundlesSettings, IFeatureFlagsObserver
    {
        private const string UseLegacyImplementationOfBcsFeature = "use_legacy_implementation_of_bcs";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public SelectBundlesSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
            _featureFlagsFacade.RegisterObserver(this);
            
            // Read once here, since the observer only reports later changes.
            IsUseLegacyImplementationOfBcs = _featureFlagsFacade.IsFeatureEnabled(UseLegacyImplementationOfBcsFeature);
        }

        public bool IsUseLegacyImplementationOfBcs { get; private set; }

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            return featureFlag == UseLegacyImplementationOfBcsFeature;
        }

        public void OnFeatureFlagChanged(string featureFlag)
        {
            // Other flags are ignored, so only this property's flag triggers a re-read.
            if (IsFeatureFlagObserved(featureFlag))
            {
                IsUseLegacyImplementationOfBcs = _featureFlagsFacade.IsFeatureEnabled(UseLegacyImplementationOfBcsFeature);
            }
        }

        public void Dispose()
        {
            _featureFlagsFacade.UnregisterObserver(this);
        }
    }
}
