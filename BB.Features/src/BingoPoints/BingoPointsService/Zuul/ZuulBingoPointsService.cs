/*
 * Keeps bingo points info current through the gateway API and claims rewards through it. The
 * constructor always hooks session updates, and when the messaging setting is on it also
 * subscribes to pushed balance messages handled by UpdateBingoPointsAmount. A session update
 * starts a silent refresh, while opening the screen uses the popup-showing async refresh. Both
 * refreshes pass successful data through HandleSuccessBingoPointsInfoResponse, which stores it
 * and, with messaging on, stops the session-driven refreshes. Dispose removes both subscriptions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BingoPoints.BingoPointsService.Dto;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.ErrorHandling;
using BB.Features.FeatureFlags;
using BB.Features.Rewards;
using BB.IxtalorMessaging;

namespace BB.Features.BingoPoints.BingoPointsService.Zuul
{
    /// <summary>
    /// Gateway-backed service that refreshes on every session update until the first successful
    /// load, if messaging is enabled.
    /// </summary>
    class ZuulBingoPointsService : BingoPointsServiceBase, IDisposable
    {
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly IBingoPointsApi _bingoPointsApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        /// <summary>
        /// This stays null when messaging is off, which is why Dispose uses a null-conditional
        /// call.
        /// </summary>
        private readonly IDisposable _updateBingoPointsSubscription;
        private const string MessageType = "FRIEND_POINTS_BALANCE";
        /// <summary>
        /// The setting is read once in the constructor, so a later change to it does not affect
        /// this instance.
        /// </summary>
        private readonly bool _useMessagingToGetPoints;

        public ZuulBingoPointsService(GameSession gameSession, Func<IRewardsManager> rewardsManagerFactory, ISessionUpdateService sessionUpdateService, IBingoPointsApi bingoPointsApi, 
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory, IIxtalorMessagingListener ixtalorMessagingListener,
            IZuulBingoPointsServiceSettings zuulBingoPointsServiceSettings) : base(gameSession, rewardsManagerFactory)
        {
            _sessionUpdateService = sessionUpdateService;
            _bingoPointsApi = bingoPointsApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _useMessagingToGetPoints = zuulBingoPointsServiceSettings.GetBingoPointsViaMessagingEnabled;
            
            // With messaging on, balance changes arrive as pushed FRIEND_POINTS_BALANCE messages
            // instead of through repeated full refreshes.
            if (_useMessagingToGetPoints)
            {
                _updateBingoPointsSubscription = ixtalorMessagingListener.Subscribe<UpdateBingoPointsAmountDto>(MessageType, UpdateBingoPointsAmount);
            }
            
            // The handler is attached whether or not messaging is on. Without messaging, every
            // session update triggers a refresh until Dispose.
            _sessionUpdateService.Updated += OnSessionUpdated;
        }

        /// <summary>
        /// Fire-and-forget silent refresh with no popups; the async void method cannot be awaited,
        /// and a failed result is ignored.
        /// </summary>
        public override async void UpdateBingoPointsInfo()
        {
            // The local named "_" holds the execution result. 15502 matches the error code the API
            // uses for a failed info read.
            var _ = await _executionStrategyBuilderFactory.Invoke().ForSilentRequest(15502, $"Update bingo points failed.")
                                                     .Build<GetBingoPointsInfoResponse>()
                                                     .ExecuteAsync(() => _bingoPointsApi.GetBingoPointsInfoAsync(),CancellationToken.None);

            // The data is applied only on completion. A cancelled or failed execution leaves the
            // current points unchanged.
            if (_.IsCompleted)
            {
                HandleSuccessBingoPointsInfoResponse(_.Result);
            }
        }

        public override async Task<bool> UpdateBingoPointsInfoAsync(IViewContext viewContext, CancellationToken token)
        {
            var bingoPointsResult =  await _executionStrategyBuilderFactory.Invoke()
                                                     .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                                                     .ShowErrorPopupIfRecoverableException(Errors.ZuulGetBingoPointsError, viewContext, token)
                                                     .Build<GetBingoPointsInfoResponse>()
                                                     .ExecuteAsync(() => _bingoPointsApi.GetBingoPointsInfoAsync(), token);
            // Only cancellation is treated as failure here; the result is taken as successful in
            // every other case.
            if (bingoPointsResult.IsCancelled)
            {
                return false;
            }
            HandleSuccessBingoPointsInfoResponse(bingoPointsResult.Result);
            return true;

        }

        /// <summary>
        /// The base uses this code when reporting a failed reward claim.
        /// </summary>
        public override int CollectRewardsErrorCode => 15503;

        public void Dispose()
        {
            _updateBingoPointsSubscription?.Dispose();
            // The handler may already have been removed after the first successful load with
            // messaging on.
            _sessionUpdateService.Updated -= OnSessionUpdated;
        }

        /// <summary>
        /// The API task is returned without awaiting it, so an ApiResponseException reaches whoever
        /// awaits this task.
        /// </summary>
        protected override Task CollectRewardsInternalAsync(int[] rewardIds)
        {
            return _bingoPointsApi.CollectBingoPointsRewardsAsync(rewardIds);
        }

        /// <summary>
        /// The trigger source is ignored, so every kind of session update causes the same refresh.
        /// </summary>
        private void OnSessionUpdated(CheckUpdatesTriggerSource _)
        {
            UpdateBingoPointsInfo();
        }

        /// <summary>
        /// The async path calls this too, so a successful screen-open load also ends the
        /// session-driven refreshes when messaging is on.
        /// </summary>
        private void HandleSuccessBingoPointsInfoResponse(GetBingoPointsInfoResponse bingoPointsInfoResponse)
        {
            UpdateBingoPoints(bingoPointsInfoResponse);
            // After the first good load, messaging keeps the points current, so session-driven
            // refreshes are no longer needed.
            if (_useMessagingToGetPoints)
            {
                _sessionUpdateService.Updated -= OnSessionUpdated;
            }
        }
    }
}
