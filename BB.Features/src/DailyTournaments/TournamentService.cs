/*
 * Keeps the current daily tournament data. At start and then on a fixed interval it fetches round
 * updates from the server, builds a response model from each reply and publishes it through the
 * Updated event source. Fetches run one at a time under a semaphore and stop once the service is
 * disposed. Each successful response is compared with the stored one to pick the newer round, and
 * tournament-entry rewards are claimed only when the new one is kept. SetResponse sends tournament
 * data obtained elsewhere through the same store-and-publish path, collecting its rewards and
 * raising Updated on the game thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Settings;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Core.Events;
using Monosyne.Threading;

namespace BB.Features.DailyTournaments
{
    internal class TournamentService : ITournamentService, IDisposable
    {
        private readonly IThreadGuard _threadGuard;
        private readonly ITournamentsApi _tournamentsApi;
        private readonly ITournamentSettings _tournamentSettings;
        private readonly ITaskService _taskService;
        private readonly TournamentModelFactory _tournamentModelFactory;
        private readonly IThreadEnvironment _gameThreadEnvironment;
        private readonly IRewardsManager _rewardsManager;
        private readonly IGameSettings _gameSettings;
        private readonly IRequestCollector<RewardDto> _rewardRequestCollector;

        /// <summary>
        /// Exposed through Updated; controllers subscribe to it with or without replay.
        /// </summary>
        private readonly HistoricalEventSource<TournamentResponse> _updated = new HistoricalEventSource<TournamentResponse>();

        /// <summary>
        /// A single permit, so at most one round-updates request is in flight; a poll and a RunOnce
        /// call that overlap wait for each other.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Cancelled by Dispose; it ends the polling loop and makes a pending update stop before it
        /// stores or publishes anything.
        /// </summary>
        private readonly CancellationTokenSource _disposeToken = new CancellationTokenSource();
        /// <summary>
        /// Guards the read-select-write of _lastSuccessfulResponse, which both the fetch path and
        /// SetResponse change.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Holds successful responses only; failed ones are published but never stored.
        /// </summary>
        private TournamentResponse _lastSuccessfulResponse;

        public TournamentService(
            IThreadGuard threadGuard,
            ITournamentsApi tournamentsApi,
            ITournamentSettings tournamentSettings,
            ITaskService taskService,
            TournamentModelFactory tournamentModelFactory,
            IThreadEnvironment gameThreadEnvironment, 
            IRewardsManager rewardsManager, 
            IGameSettings gameSettings, IRequestCollector<RewardDto> rewardRequestCollector)
        {
            _threadGuard = threadGuard;
            _tournamentsApi = tournamentsApi;
            _tournamentSettings = tournamentSettings;
            _taskService = taskService;
            _tournamentModelFactory = tournamentModelFactory;
            _gameThreadEnvironment = gameThreadEnvironment;
            _rewardsManager = rewardsManager;
            _gameSettings = gameSettings;
            _rewardRequestCollector = rewardRequestCollector;
            _lastSuccessfulResponse = TournamentResponse.Empty;
        }

        public HistoricalEventSource<TournamentResponse> Updated => _updated;

        public async Task StartAsync()
        {
            // The first fetch finishes before polling starts, so the first poll comes a full
            // interval after it.
            await RunOnceAsync();
            StartPolling();
        }

        public async Task RunOnceAsync()
        {
            // Cancellation from Dispose is swallowed here; request failures never reach this point
            // because UpdateRoundAsync turns them into failed responses.
            try
            {
                await UpdateRoundAsync(_disposeToken.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        public async void RunOnce()
        {
            await RunOnceAsync();
        }

        public void SetResponse(TournamentDto[] tournaments)
        {
            var dto = new RoundUpdatesResponse
            {
                tournaments = tournaments
            };

            var response = CreateResponseModel(dto);
            SetLastSuccessfulResponse(response);

            // Reference equality tells whether SelectLastModel kept this response; the data's
            // rewards are collected and claimed only in that case.
            if (ReferenceEquals(_lastSuccessfulResponse, response))
            {
                _rewardRequestCollector.Collect(dto);
                _rewardsManager.ClaimAll(RewardEvent.Round, RewardType.TournamentEntry,
                    RewardCollectedDispatchingMode.ForEach);
            }

            // Raised through the game thread environment because this method may run on another
            // thread; the fetch path instead checks that it is already on the main thread.
            _gameThreadEnvironment.MarshalAsync(_updated.Raise, response);
        }

        public TournamentResponse GetLastSuccessfulTournament() => _lastSuccessfulResponse;

        public void Dispose()
        {
            _disposeToken.Cancel();
            _updated.Dispose();
        }

        private async void StartPolling()
        {
            try
            {
                while (!_disposeToken.IsCancellationRequested)
                {
                    // Waits first and then fetches, so consecutive fetches are one interval plus
                    // the request time apart.
                    await _taskService.DelayAsync(_tournamentSettings.UpdateInterval, _disposeToken.Token);
                    await UpdateRoundAsync(_disposeToken.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task UpdateRoundAsync(CancellationToken token)
        {
            // With tournaments disabled nothing is fetched, stored or published.
            if (!_gameSettings.IsTournamentEnabled)
                return;

            TournamentResponse response;
            using (await _semaphore.LockAsync())
            {
                // The token is checked on both sides of the request, so a dispose during the wait
                // for the semaphore or during the request drops the result.
                token.ThrowIfCancellationRequested();

                try
                {
                    response = CreateResponseModel(await _tournamentsApi.RoundUpdatesAsync());
                }
                catch (Exception ex)
                {
                    // Any failure becomes a failed response, which is still raised to subscribers
                    // but never stored.
                    response = new TournamentResponse(ex);
                }

                token.ThrowIfCancellationRequested();
            }

            // Storing and publishing happen only on the main thread; EnsureThread checks this.
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Main, string.Empty);

            SetLastSuccessfulResponse(response);

            if (ReferenceEquals(_lastSuccessfulResponse, response))
            {
                _rewardsManager.ClaimAll(RewardEvent.Round, RewardType.TournamentEntry, RewardCollectedDispatchingMode.ForEach);
            }

            _updated.Raise(response);
        }

        private void SetLastSuccessfulResponse(TournamentResponse response)
        {
            if (!response.IsSuccessful)
                return;

            lock (_syncRoot)
            {
                response = SelectLastModel(_lastSuccessfulResponse, response);
                _lastSuccessfulResponse = response;
            }
        }

        private TournamentResponse CreateResponseModel(RoundUpdatesResponse dto)
        {
            var tournamentModel = _tournamentModelFactory.Create(dto);

            // A null model means the reply held no usable tournament; it becomes a failed response
            // carrying an AppException.
            return tournamentModel != null ? new TournamentResponse(tournamentModel) : new TournamentResponse(new AppException("No tournament data"));
        }

        /// <summary>
        /// Picks which of two responses to keep. If the stored one is not successful, the new one
        /// wins. With the same active instance, the new one replaces the stored one when the stored
        /// Interval is greater than or equal to the new one: stored 3 and new 3 gives new, stored 2
        /// and new 5 keeps stored. If the new previous instance equals the stored active instance,
        /// the new one is taken; if the new active equals the stored previous, the stored one
        /// stays. Any other pairing takes the new one.
        /// </summary>
        private static TournamentResponse SelectLastModel(TournamentResponse previousResponse, TournamentResponse newResponse)
        {
            if (!previousResponse.IsSuccessful)
                return newResponse;

            var oldTournament = previousResponse.Tournament;
            var newTournament = newResponse.Tournament;

            if (newTournament.ActiveInstanceId == oldTournament.ActiveInstanceId)
            {
                return oldTournament.Interval >= newTournament.Interval ? newResponse : previousResponse;
            }

            if (newTournament.PreviousInstanceId == oldTournament.ActiveInstanceId)
            {
                return newResponse;
            }

            if (newTournament.ActiveInstanceId == oldTournament.PreviousInstanceId)
            {
                return previousResponse;
            }

            return newResponse;
        }
    }
}
