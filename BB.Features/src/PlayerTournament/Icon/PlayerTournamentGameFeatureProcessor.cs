/*
 * Refreshes the shared icon storage from each game-feature payload. The icon is built from the
 * first contest run, handed to the badge processor, and then stored. An empty or missing run list
 * clears the storage. When contests are disabled, the method returns early and leaves whatever
 * icon was stored before.
 */
using BB.Features.GameFeature;
using BB.Features.GameFeature.Communication.Dto;
using BB.Features.PlayerTournament.Settings;
using BB.Utils;

namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentGameFeatureProcessor : IGameFeatureProcessor
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IPlayerTournamentIconStorage _playerTournamentIconStorage;
        private readonly IPlayerTournamentConverter _playerTournamentConverter;
        private readonly IPlayerTournamentBadgeProcessor _playerTournamentBadgeProcessor;

        public PlayerTournamentGameFeatureProcessor(IPlayerTournamentSettings playerTournamentSettings, IPlayerTournamentIconStorage playerTournamentIconStorage, IPlayerTournamentConverter playerTournamentConverter,
            IPlayerTournamentBadgeProcessor playerTournamentBadgeProcessor)
        {
            _playerTournamentSettings = playerTournamentSettings;
            _playerTournamentIconStorage = playerTournamentIconStorage;
            _playerTournamentConverter = playerTournamentConverter;
            _playerTournamentBadgeProcessor = playerTournamentBadgeProcessor;
        }

        public void Process(GameFeatureDto gameFeatureDto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
                return;

            // Null-safe chain, so a payload without tournaments is treated the same as an empty
            // run list.
            var contestRuns = gameFeatureDto?.tournaments?.contestRuns;
            if (contestRuns != null && contestRuns.Any())
            {
                // Only the first contest run is used, and any later runs are ignored. The badge
                // processor receives the new item before the storage is overwritten.
                var activeContest = _playerTournamentConverter.ConvertToActive(gameFeatureDto.tournaments.contestRuns[0]);
                _playerTournamentBadgeProcessor.Update(activeContest);
                _playerTournamentIconStorage.IconItem = activeContest;
            }
            else
                _playerTournamentIconStorage.IconItem = null;
        }
    }
}
