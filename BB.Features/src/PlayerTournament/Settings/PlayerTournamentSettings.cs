/*
 * Exposes three player-tournament switches. Each is read from the feature-flags facade by a fixed
 * key on every property access. Nothing is cached here, so a property returns whatever the facade
 * reports at that moment.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.PlayerTournament.Settings
{
    public sealed class PlayerTournamentSettings : IPlayerTournamentSettings
    {
        /// <summary>
        /// Renaming any of these keys changes which flag the matching property reads.
        /// </summary>
        private const string ContestEnabledKey = "contests_enabled";
        private const string ContestHiddenModeEnabledKey = "contests_hidden_mode_enabled";
        private const string ContestRoundMetricsEnabledKey = "contests_round_metrics_enabled";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public PlayerTournamentSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }

        public bool IsContestsEnabled => _featureFlagsFacade.IsFeatureEnabled(ContestEnabledKey);

        public bool IsContestsHiddenModeEnabled => _featureFlagsFacade.IsFeatureEnabled(ContestHiddenModeEnabledKey);

        public bool IsContestsRoundMetricsEnabled => _featureFlagsFacade.IsFeatureEnabled(ContestRoundMetricsEnabledKey);
    }
}
