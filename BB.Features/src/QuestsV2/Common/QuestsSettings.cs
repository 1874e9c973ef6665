/*
 * Exposes whether the quests v2 feature flag is on and keeps that value current. The constructor
 * reads the flag and subscribes to changes. Each change of the observed flag re-reads it, and
 * Dispose unsubscribes.
 */
using System;
using BB.Features.FeatureFlags;

namespace BB.Features.QuestsV2.Common
{
    internal sealed class QuestsSettings : IQuestsSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string QuestsFeature = "quests_v2_enabled";
        private readonly IFeatureFlagsFacade _facade;

        public QuestsSettings(IFeatureFlagsFacade facade)
        {
            _facade = facade;
            // Registers before the first read, so a flag change cannot fall between the read and
            // the subscription.
            _facade.RegisterObserver(this);

            FeatureEnabled = _facade.IsFeatureEnabled(QuestsFeature);
        }

        public bool FeatureEnabled { get; private set; }

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            return featureFlag == QuestsFeature;
        }

        /// <summary>
        /// Ignores the argument and re-queries, relying on the facade to notify only for flags that
        /// IsFeatureFlagObserved accepts.
        /// </summary>
        public void OnFeatureFlagChanged(string featureFlag)
        {
            FeatureEnabled = _facade.IsFeatureEnabled(QuestsFeature);
        }

        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
