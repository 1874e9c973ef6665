/*
 * Holds the CCPA state for the lifetime scope. One part is whether the feature flag is on,
 * mirrored from the feature-flags facade and kept current as an observer. The other is whether the
 * privacy policy is accepted, which other classes set. Each actual change of the flag is raised on
 * the event aggregator, and Dispose unregisters the observer.
 */
using System;
using BB.Features.FeatureFlags;

namespace BB.Features.VideoAds.Ccpa.Common
{
    internal sealed class CcpaSettings : ICcpaSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string CcpaFeature = "ccpa_enabled";

        private readonly CcpaEventAggregator _ccpaEventAggregator;
        private readonly IFeatureFlagsFacade _facade;

        private bool _isEnabled;

        public CcpaSettings(
            CcpaEventAggregator ccpaEventAggregator,
            IFeatureFlagsFacade facade)
        {
            _ccpaEventAggregator = ccpaEventAggregator;
            _facade = facade;
            // Registering before the first read means a flag change that arrives in between still
            // reaches OnFeatureFlagChanged.
            _facade.RegisterObserver(this);
            // The backing field starts as false. An enabled flag therefore raises
            // FeatureAvailabilityChanged(true) during construction, while a disabled one raises
            // nothing.
            IsEnabled = _facade.IsFeatureEnabled(CcpaFeature);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            private set
            {
                // Only real transitions are raised. A repeated notification with the same value,
                // such as true followed by true, fires no event.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    _ccpaEventAggregator.FeatureAvailabilityChanged.Raise(value);
                }
            }
        }

        public bool PrivacyPolicyAccepted { get; set; }

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            return featureFlag == CcpaFeature;
        }

        public void OnFeatureFlagChanged(string featureFlag)
        {
            // Rereads the CCPA flag whatever flag name is passed in, and the setter raises an
            // event only if the value differs.
            IsEnabled = _facade.IsFeatureEnabled(CcpaFeature);
        }

        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
