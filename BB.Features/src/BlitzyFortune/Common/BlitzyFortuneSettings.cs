/*
 * Tracks whether the Blitzy Fortune feature flag is on: it reads the flag at construction,
 * re-reads it when the facade reports a change to that flag, and stops observing on disposal.
 */
using System;
using BB.Features.FeatureFlags;

namespace BB.Features.BlitzyFortune.Common
{
    internal sealed class BlitzyFortuneSettings : IBlitzyFortuneSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string BlitzyFortuneFeature = "blitzy_fortune_enabled";
        private readonly IFeatureFlagsFacade _facade;

        public BlitzyFortuneSettings(IFeatureFlagsFacade facade)
        {
            _facade = facade;
            _facade.RegisterObserver(this);
            FeatureEnabled = _facade.IsFeatureEnabled(BlitzyFortuneFeature);
        }

        public bool FeatureEnabled { get; private set; }

        /// <summary>
        /// Only this one flag is observed, so OnFeatureFlagChanged re-reads it without inspecting
        /// its argument.
        /// </summary>
        public bool IsFeatureFlagObserved(string featureFlag) => featureFlag == BlitzyFortuneFeature;

        public void OnFeatureFlagChanged(string featureFlag)
        {
            FeatureEnabled = _facade.IsFeatureEnabled(BlitzyFortuneFeature);
        }
        
        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
