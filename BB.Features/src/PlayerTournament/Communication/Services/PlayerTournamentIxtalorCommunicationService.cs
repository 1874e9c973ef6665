/*
 * Reacts to pushed messages about player tournament contest runs. The constructor subscribes five
 * handlers by message type, and Dispose releases them. An active-run message puts an icon item
 * into the icon storage and badge processor, and into the featured dock cache outside hidden mode.
 * Finished and cancelled messages remove it from all three and drop the run's open request. Score
 * updates are re-raised as RewardReceived, and view-only messages record the run as requested to
 * open. While contests are disabled, every handler returns without doing anything.
 */
using System;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Icon;
using BB.Features.PlayerTournament.Settings;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using Core.Events;

namespace BB.Features.PlayerTournament.Communication.Services
{
    public sealed class PlayerTournamentIxtalorCommunicationService : IDisposable, IAuthScopeInitializer, IPlayerTournamentIxtalorCommunicationService
    {
        /// <summary>
        /// Message-type keys; finish and cancel use the same payload type and the same handler.
        /// </summary>
        private const string StartMessageType = "PLAYER_TOURNAMENT_ACTIVE_RUNS";
        private const string FinishMessageType = "PLAYER_TOURNAMENT_FINISHED_RUN";
        private const string CancelMessageType = "PLAYER_TOURNAMENT_CANCELLED_RUN";
        private const string ViewOnlyPhaseMessageType = "PLAYER_TOURNAMENT_VIEW_ONLY_PHASE";
        
        private readonly IIxtalorMessagingListener _ixtalorMessagingListener;
        private readonly IPlayerTournamentConverter _playerTournamentConverter;
        private readonly IPlayerTournamentIconStorage _playerTournamentIconStorage;
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IPlayerTournamentBadgeProcessor _playerTournamentBadgeProcessor;
        private readonly ITournamentOpenRequestedRepository _tournamentOpenRequestedRepository;
        
        /// <summary>
        /// Filled during construction, so messages can arrive as soon as the service exists;
        /// Dispose expects this array to be set.
        /// </summary>
        private IDisposable[] _subscriptions;

        /// <summary>
        /// Raised with a score update's external message id; subscribers get no rank or score.
        /// </summary>
        public EventSource<string> RewardReceived { get; } = new();

        public PlayerTournamentIxtalorCommunicationService(IIxtalorMessagingListener ixtalorMessagingListener,
                                                       IPlayerTournamentConverter playerTournamentConverter,
                                                       IPlayerTournamentIconStorage playerTournamentIconStorage,
                                                       IFeaturedDocksDtoCache featuredDocksDtoCache,
                                                       IPlayerTournamentSettings playerTournamentSettings,
                                                       IPlayerTournamentBadgeProcessor playerTournamentBadgeProcessor,
                                                       ITournamentOpenRequestedRepository tournamentOpenRequestedRepository)
        {
            _ixtalorMessagingListener = ixtalorMessagingListener;
            _playerTournamentConverter = playerTournamentConverter;
            _playerTournamentIconStorage = playerTournamentIconStorage;
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _playerTournamentSettings = playerTournamentSettings;
            _playerTournamentBadgeProcessor = playerTournamentBadgeProcessor;
            _tournamentOpenRequestedRepository = tournamentOpenRequestedRepository;
            SubscribeOnMessages();
        }

        public void Dispose() => _subscriptions.DisposeAll();

        private void SubscribeOnMessages()
        {
            // Each Subscribe returns a handle, kept so Dispose can end all of them together.
            _subscriptions = new[]
            {
                _ixtalorMessagingListener.Subscribe<ActivePlayerTournamentDto>(StartMessageType, UpdatePlayerTournamentIcon),
                _ixtalorMessagingListener.Subscribe<FinishPlayerTournamentDto>(FinishMessageType, RemovePlayerTournamentIcon),
                _ixtalorMessagingListener.Subscribe<FinishPlayerTournamentDto>(CancelMessageType, RemovePlayerTournamentIcon),
                _ixtalorMessagingListener.Subscribe<ContestScoreUpdateDto>("contest-board-service.score-update", ProcessContestScoreUpdate),
                _ixtalorMessagingListener.Subscribe<PlayerTournamentViewOnlyDto>(ViewOnlyPhaseMessageType, ProcessViewOnlyMessage),
            };
        }

        /// <summary>
        /// Only the first run in the message is used. An empty or null contestRuns array changes
        /// nothing.
        /// </summary>
        private void UpdatePlayerTournamentIcon(ActivePlayerTournamentDto activePlayerTournamentDto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
                return;

            if (activePlayerTournamentDto.contestRuns == null || activePlayerTournamentDto.contestRuns.Length == 0)
                return;

            // The converted item goes to the badge processor and the icon storage before the
            // hidden-mode check. Hidden mode therefore still tracks the run and only skips the
            // featured dock update.
            var playerTournamentIconItemDto = _playerTournamentConverter.ConvertToActive(activePlayerTournamentDto.contestRuns[0]);
            _playerTournamentBadgeProcessor.Update(playerTournamentIconItemDto);
            _playerTournamentIconStorage.IconItem = playerTournamentIconItemDto;
            
            if (_playerTournamentSettings.IsContestsHiddenModeEnabled)
                return;

            _featuredDocksDtoCache.UpdateBingoTopItem(playerTournamentIconItemDto);
        }

        private void RemovePlayerTournamentIcon(FinishPlayerTournamentDto dto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
                return;

            // The storage is cleared without comparing run ids. The finished run's data is used
            // only for the conversion and the removals that follow.
            _playerTournamentIconStorage.IconItem = null;
            var playerTournamentIconItemDto = _playerTournamentConverter.ConvertToFinished(dto);
            _playerTournamentBadgeProcessor.Remove(playerTournamentIconItemDto);
            _featuredDocksDtoCache.RemoveBingoTopItem(playerTournamentIconItemDto);
            // Dropping the run id here lets a later view-only message for the same id be recorded
            // again.
            _tournamentOpenRequestedRepository.Remove(dto.runId);
        }

        private void ProcessContestScoreUpdate(ContestScoreUpdateDto scoreUpdateDto)
        {
            if (!_playerTournamentSettings.IsContestsEnabled)
                return;
            
            // Only the external message id is passed on; rank, scores and values are not read.
            RewardReceived.Raise(scoreUpdateDto.externalEventMessageId);
        }

        private void ProcessViewOnlyMessage(PlayerTournamentViewOnlyDto dto)
        {
            // Hidden mode stops recording here, and the Contains check keeps each run id in the
            // repository once. For example, a repeated message for run "a" adds nothing the second
            // time.
            if (!_playerTournamentSettings.IsContestsEnabled 
                || _playerTournamentSettings.IsContestsHiddenModeEnabled 
                || _tournamentOpenRequestedRepository.Contains(dto.contestRuns[0].runId))
                return;
            
            _tournamentOpenRequestedRepository.Add(dto.contestRuns[0].runId);
        }
    }
}
