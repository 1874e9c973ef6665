/*
 * Reports whether the bonus service is on by asking the feature-flags facade for the
 * "bonus_service_enabled" flag.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.Bonuses
{
    public sealed class BonusServiceSettings : IBonusServiceSettings
    {
        private const string BonusServiceEnabled = "bonus_service_enabled";
        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public BonusServiceSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }

        /// <summary>
        /// The flag is read on every access and is never cached here.
        /// </summary>
        public bool IsEnabled => _featureFlagsFacade.IsFeatureEnabled(BonusServiceEnabled);
    }
}
