/*
 * Supplies the tournament badge for a game feature postcard, read directly from the feature DTO.
 */
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Communication;
using BB.Features.PlayerTournament.Settings;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.PlayerTournament.Common
{
    internal class PlayerTournamentPostCardBadgeProvider : IGameFeaturePostCardBadgeProvider
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        public PlayerTournamentPostCardBadgeProvider(IPlayerTournamentSettings playerTournamentSettings)
        {
            _playerTournamentSettings = playerTournamentSettings;
        }
        
        /// <summary>
        /// Badges appear only when contests are enabled and hidden mode is off.
        /// </summary>
        public bool IsEnabled => _playerTournamentSettings.IsContestsEnabled && !_playerTournamentSettings.IsContestsHiddenModeEnabled;

        /// <summary>
        /// Null when the feature has no tournaments block.
        /// </summary>
        public StyleUiDto GetBadge(GameFeatureDto gameFeature) => gameFeature.tournaments?.badge;
    }
}
