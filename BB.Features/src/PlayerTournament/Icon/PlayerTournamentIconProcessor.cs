/*
 * Keeps the player tournament icon in line with three server messages. An active-runs message
 * updates the icon, and a finished-run or cancelled-run message removes it. Both handlers do
 * nothing while contests are disabled. An update converts the first contest run and hands it to
 * the badge processor, the icon storage and the featured docks cache, in that order. Removal
 * clears the storage first, then converts the message and removes it from the badge processor and
 * the cache. The constructor creates the subscriptions and Dispose releases them.
 */
using System;
using System.Linq;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Settings;
using BB.IxtalorMessaging;

namespace BB.Features.PlayerTournament.Icon
{
    public sealed class PlayerTournamentIconProcessor : IDisposable, IAuthScopeInitializer
    {
        /// <summary>
        /// These type names are the keys the listener dispatches on. Finish and cancel share one
        /// DTO type and one handler.
        /// </summary>
        private const string StartMessageType = "PLAYER_TOURNAMENT_ACTIVE_RUNS";
        private const string FinishMessageType = "PLAYER_TOURNAMENT_FINISHED_RUN";
        private const string CancelMessageType = "PLAYER_TOURNAMENT_CANCELLED_RUN";
        private readonly IDisposable _playerTournamentStartIconSubscription;
        private readonly IDisposable _playerTournamentFinishIconSubscription;
        private readonly IDisposable _playerTournamentCancelIconSubscription;

        private readonly IPlayerTournamentConverter _playerTournamentConverter;
        private readonly IPlayerTournamentIconStorage _playerTournamentIconStorage;
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IPlayerTournamentBadgeProcessor _playerTournamentBadgeProcessor;

        public PlayerTournamentIconProcessor(IIxtalorMessagingListener ixtalorMessagingListener, IPlayerTournamentConverter playerTournamentConverter,
            IPlayerTournamentIconStorage playerTournamentIconStorage, IFeaturedDocksDtoCache featuredDocksDtoCache,
            IPlayerTournamentSettings playerTournamentSettings, IPlayerTournamentBadgeProcessor playerTournamentBadgeProcessor)
        {
            _playerTournamentConverter = playerTournamentConverter;
            _playerTournamentIconStorage = playerTournamentIconStorage;
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _playerTournamentSettings = playerTournamentSettings;
            _playerTournamentBadgeProcessor = playerTournamentBadgeProcessor;
            _playerTournamentStartIconSubscription = ixtalorMessagingListener
                .Subscribe<ActivePlayerTournamentDto>(StartMessageType, UpdatePlayerTournamentIcon);
            _playerTournamentFinishIconSubscription = ixtalorMessagingListener
                .Subscribe<FinishPlayerTournamentDto>(FinishMessageType, RemovePlayerTournamentIcon);
            _playerTournamentCancelIconSubscription = ixtalorMessagingListener
                .Subscribe<FinishPlayerTournamentDto>(CancelMessageType, RemovePlayerTournamentIcon);
        }

        /// <summary>
        /// Disposes each of the three subscriptions made in the constructor.
        /// </summary>
        public void Dispose()
        {
            _playerTournamentStartIconSubscription.Dispose();
            _playerTournamentFinishIconSubscription.Dispose();
            _playerTournamentCancelIconSubscription.Dispose();
        }

        private void UpdatePlayerTournamentIcon(ActivePlayerTournamentDto activePlayerTournamentDto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
            {
                return;
            }

            // A null or empty run list is ignored, so the current icon stays as it is.
            if (activePlayerTournamentDto.contestRuns == null || !activePlayerTournamentDto.contestRuns.Any())
            {
                return;
            }

            // Only the first contest run is used; any further runs in the message are ignored.
            var startTournamentDto = _playerTournamentConverter.ConvertToActive(activePlayerTournamentDto.contestRuns[0]);
            _playerTournamentBadgeProcessor.Update(startTournamentDto);
            _playerTournamentIconStorage.IconItem = startTournamentDto;
            _featuredDocksDtoCache.UpdateBingoTopItem(startTournamentDto);
        }

        private void RemovePlayerTournamentIcon(FinishPlayerTournamentDto dto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
            {
                return;
            }

            // The stored icon is cleared without checking that the finished run is the one it
            // holds.
            _playerTournamentIconStorage.IconItem = null;
            var finishTournamentDto = _playerTournamentConverter.ConvertToFinished(dto);
            _playerTournamentBadgeProcessor.Remove(finishTournamentDto);
            _featuredDocksDtoCache.RemoveBingoTopItem(finishTournamentDto);
        }
    }
}
