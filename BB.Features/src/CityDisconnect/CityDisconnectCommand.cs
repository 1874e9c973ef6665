/*
 * Runs what happens after a player is cut off from a city round, picking one of three paths from
 * the disconnect parameters: nothing, a plain credits refund, or an extended flow. The extended
 * flow calls the end-round disconnect endpoint, either straight away under a spinner overlay or
 * behind a disconnect popup whose clicks retry the call. It then hands the server's round type to
 * the refund or reward processing. Disconnect errors are routed through a network strategy built
 * fresh for each call. Some of them are retried after a three second delay, and others leave a
 * pending error in the shared round pending data holder for later code to read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.CityDisconnect.Converters;
using BB.Features.CityDisconnect.Popups;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended;
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Communication;
using BB.Features.Communication.Converters;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Refund;
using BB.Features.Resources.Loader;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Views.Generic;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using EventStream;
using Monosyne;
using PackageAttributes;
using ErrorCodes = BB.Features.ErrorHandling.ErrorCode;

namespace BB.Features.CityDisconnect
{
    /// <summary>
    /// Several branches return an OperationResult built with no response. Only the reward branch of
    /// ProcessRewardsAsync returns one that carries ProcessRoundResponse data.
    /// </summary>
    internal class CityDisconnectCommand : ICityDisconnectCommand
    {
        private readonly IEndRoundApi _endRoundApi;
        private readonly IRefundManager _refundManager;
        private readonly IErrorHandler _errorHandler;
        private readonly IRoundPendingDataHolder _roundPendingDataHolder;
        /// <summary>
        /// Invoked once per DisconnectAsync call, so each disconnect request gets its own strategy
        /// builder and retry rules.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IProcessRoundCommand _processRoundCommand;
        private readonly ICreateRoundRefundPopupCommand _createRoundRefundPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowLastRoundResultsPopupCommand _showLastRoundResultsPopupCommand;
        private readonly IShowLastRoundResultsExtendedPopupCommand _showLastRoundResultsExtendedPopupCommand;
        private readonly IEventStream _eventStream;
        private readonly ICityProgressHandler _cityProgressHandler;
        private readonly IRoundSpendingsHandler _roundSpendingsHandler;
        private readonly ICityDisconnectRewardsHandler _cityDisconnectRewardsHandler;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;

        public CityDisconnectCommand(
            IEndRoundApi endRoundApi,
            IRefundManager refundManager,
            IErrorHandler errorHandler,
            IRoundPendingDataHolder roundPendingDataHolder,
            Func<INetworkExecutionStrategyBuilder> strategyFactory,
            IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            IProcessRoundCommand processRoundCommand,
            ICreateRoundRefundPopupCommand createRoundRefundPopupCommand,
            IShowLastRoundResultsPopupCommand showLastRoundResultsPopupCommand,
            IShowLastRoundResultsExtendedPopupCommand showLastRoundResultsExtendedPopupCommand,
            IEventStream eventStream,
            ICityProgressHandler cityProgressHandler,
            IRoundSpendingsHandler roundSpendingsHandler,
            ICityDisconnectRewardsHandler cityDisconnectRewardsHandler,
            IPreloadResourcesCommand preloadResourcesCommand
        )
        {
            _endRoundApi = endRoundApi;
            _refundManager = refundManager;
            _errorHandler = errorHandler;
            _strategyFactory = strategyFactory;
            _roundPendingDataHolder = roundPendingDataHolder;
            _showPopupCommand = showPopupCommand;
            _processRoundCommand = processRoundCommand;
            _createRoundRefundPopupCommand = createRoundRefundPopupCommand;
            _overlayFactory = overlayFactory;
            _showLastRoundResultsPopupCommand = showLastRoundResultsPopupCommand;
            _showLastRoundResultsExtendedPopupCommand = showLastRoundResultsExtendedPopupCommand;
            _eventStream = eventStream;
            _cityProgressHandler = cityProgressHandler;
            _roundSpendingsHandler = roundSpendingsHandler;
            _cityDisconnectRewardsHandler = cityDisconnectRewardsHandler;
            _preloadResourcesCommand = preloadResourcesCommand;
        }
        
        /// <summary>
        /// Parameter flags choose the path. When IsExtendedRefundFlow is set, IsUserWaitRound is
        /// ignored, and an extended flow without NeedRefundUser does nothing. Only the extended
        /// refund path can return response data; the reward flow and the no-op cases return an
        /// empty result.
        /// </summary>
        public async Task<OperationResult<ProcessRoundResponse>> ExecuteAsync(ControllerBase controller, DisconnectParameters parameters)
        {
            if (parameters.IsExtendedRefundFlow)
            {
                if (parameters.NeedRefundUser)
                {
                    return await ExecuteExtendedRefundFlowAsync(parameters, controller, controller.StopToken);
                }
            }
            else if (parameters.IsUserWaitRound)
            {
                await ExecuteRewardFlowAsync(controller, parameters);
            }

            return new OperationResult<ProcessRoundResponse>();
        }

        /// <summary>
        /// Requests the refund first and then claims it through the controller. The cancellation
        /// check between the two keeps a stopped controller from claiming after the request
        /// returns.
        /// </summary>
        private async Task ExecuteRewardFlowAsync(ControllerBase controller, DisconnectParameters parameters)
        {
            var token = controller.StopToken;
            await _refundManager.RequestCreditsRefundAsync(
                parameters.CityId, parameters.InventoryRoundId, parameters.SfsId, parameters.RoundPurchaseId, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _refundManager.ClaimCreditsRefundAsync(controller);
        }
        
        /// <summary>
        /// Players who left actively get a spinner overlay and a direct disconnect call, and any
        /// no-response exception is discarded. Everyone else goes through the popup, where a
        /// no-response outcome lets them retry. Both branches then feed the disconnect result into
        /// ProcessRewardsAsync.
        /// </summary>
        private async Task<OperationResult<ProcessRoundResponse>> ExecuteExtendedRefundFlowAsync(DisconnectParameters parameters, ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            OperationResult<DisconnectResponse> disconnectOperation;

            if (parameters.IsLeftActively)
            {
                // The overlay is disposed when the using block ends, so every early return below
                // also removes the spinner.
                using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    if (parameters.RoundPurchaseId.IsNullOrEmpty())
                    {
                        _errorHandler.Handle(
                            new ReportableError(ErrorCodes.InvalidInputFormat,
                                $"Invalid RoundPurchaseId parameter. GameId: {parameters.GameId}, CityId: {parameters.CityId}"));
                        return new OperationResult<ProcessRoundResponse>();
                    }
                    // The round results popup assets are loaded before the server call because a
                    // disconnect can end in that popup. Without them the flow stops before
                    // anything is sent.
                    var isForfeitPopupAssetsLoaded = await _preloadResourcesCommand.ExecuteAsync(Checkpoints.RoundResultsPopup,
                        controller.ViewContext, token, PreloadMode.TryOnce, showLoader: false);
                    if (!isForfeitPopupAssetsLoaded)
                    {
                        _errorHandler.Handle(new ReportableError(ErrorCodes.ResourceNotFound,
                            "Extended refund flow error. Assets for Checkpoints.RoundResultsPopup were not loaded."));
                        return new OperationResult<ProcessRoundResponse>();
                    }
                    // This check runs after the asset load so that a controller stopped during
                    // loading does not send the disconnect request.
                    if (token.IsCancellationRequested) return new OperationResult<ProcessRoundResponse>();
                    (_, disconnectOperation) = await DisconnectAsync(parameters.CityId, parameters.SfsId, parameters.GameId, parameters.RoundPurchaseId, parameters.IsLeftActively, viewContext, token);
                }
            }
            else
            {
                disconnectOperation = await DisconnectWithPopupAsync(parameters, viewContext, token);
            }

            return await ProcessRewardsAsync(parameters, controller, disconnectOperation, token);
        }
        
        private async Task<OperationResult<DisconnectResponse>> DisconnectWithPopupAsync(
            DisconnectParameters parameters, IViewContext viewContext, CancellationToken token)
        {
            // Starts with a null exception and an empty result, so a break before any disconnect
            // call, such as failed asset loading, returns an empty result.
            var disconnectOperation = new Tuple<NoResponseException, OperationResult<DisconnectResponse>>(null, new OperationResult<DisconnectResponse>());
            // A cancelled creation returns before the using block, since there is no popup to
            // dispose.
            var popupOperation = await _showPopupCommand.CreatePopupAsync<IDisconnectPopup, Unit>(viewContext, token);
            if (popupOperation.IsCancelled) return new OperationResult<DisconnectResponse>();

            using (var popup = popupOperation.Result)
            {
                // Started once outside the loop. Each pass then waits for either this show task or
                // the next Clicked event.
                var showPopupTask = _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
                while (!token.IsCancellationRequested)
                {
                    // Each loop pass is one attempt, triggered by a click or by the show task
                    // finishing. The loop stops on cancellation, failed asset loading, or a
                    // disconnect call that captured no NoResponseException.
                    await Task.WhenAny(showPopupTask,
                        TaskUtils.FromEvent(e => popup.Clicked += e, e => popup.Clicked -= e, token));
                    if (token.IsCancellationRequested) return new OperationResult<DisconnectResponse>();
                    
                    var isForfeitPopupAssetsLoaded = await _preloadResourcesCommand.ExecuteAsync(Checkpoints.RoundResultsPopup,
                        viewContext, token, PreloadMode.TryOnce, showLoader: false);
                    if (!isForfeitPopupAssetsLoaded)
                    {
                        _errorHandler.Handle(new ReportableError(ErrorCodes.ResourceNotFound,
                            "Extended refund flow error. Assets for Checkpoints.RoundResultsPopup were not loaded."));
                        break;
                    }

                    if (token.IsCancellationRequested) return new OperationResult<DisconnectResponse>();

                    // The spinner sits on the popup and the request runs in a child view context.
                    // Both are disposed before the result is checked, so the popup is interactive
                    // again if the loop goes round for a retry.
                    using (popup.ShowSpinner(viewContext))
                    using (var childContext = viewContext.CreateChild())
                    {
                        disconnectOperation = await DisconnectAsync(parameters.CityId, parameters.SfsId, parameters.GameId, parameters.RoundPurchaseId, parameters.IsLeftActively, childContext, token);
                    }

                    // A null exception means the strategy's NoResponseException handler did not
                    // run, and the result in Item2 is final. When it did run, the loop waits for
                    // another click and calls the endpoint again.
                    if (disconnectOperation.Item1 == null)
                    {
                        break;
                    }
                }

                // Reached only after a break. The cancellation returns inside the loop skip this
                // and rely on the using block to dispose the popup.
                popup.DoClose(Unit.Nothing);
            }

            return disconnectOperation.Item2;
        }

        /// <summary>
        /// Acts only on a completed disconnect, and branches on the server's round_type string.
        /// With "refund", a completed refund popup hands its data to the rewards handler as an
        /// out-of-game bingo leave, but the method still returns an empty result. With "reward",
        /// rewards are handled and the process round data is returned. Any other round type, or a
        /// failed step, returns an empty result.
        /// </summary>
        private async Task<OperationResult<ProcessRoundResponse>> ProcessRewardsAsync(
            DisconnectParameters parameters,
            ControllerBase controller,
            OperationResult<DisconnectResponse> disconnectOperation,
            CancellationToken token)
        {
            if (disconnectOperation.IsCompleted)
            {
                var disconnectResponse = disconnectOperation.Result;
                if (disconnectResponse.round_type == RoundTypeRefund)
                {
                    var processRoundOperation = await ProcessRoundRefundWithPopupAsync(
                        disconnectResponse, parameters, controller.ViewContext, token);
                    if (processRoundOperation.IsCompleted)
                    {
                        await _cityDisconnectRewardsHandler.HandleAsync(controller, processRoundOperation.Result.Data,
                            isOutGameBingoLeft: true);
                        return new OperationResult<ProcessRoundResponse>();
                    }
                }
                else if (disconnectResponse.round_type == RoundTypeReward)
                {
                    var processRoundOperation = await ProcessRoundRewardAsync(
                        disconnectResponse, parameters.IsLeftActively, controller.ViewContext, token);
                    if (processRoundOperation.IsCompleted)
                    {
                        var processResponse = processRoundOperation.Result.Data;
                        var roundEvent = disconnectResponse.round_event;
                        // Round spendings are cleared before any results popup is shown, once the
                        // server has processed the round.
                        _roundSpendingsHandler.RemoveRoundSpendingsFromRepository();

                        // The server response decides whether the extended results popup and the
                        // new rewards UI are used. The same flag goes to the rewards handler below
                        // so both use the same UI variant.
                        var shouldShowNewUi = processResponse.is_new_refund_popup_ui_enabled;
                        var forfeitInRound = roundEvent.ConvertRoundEvent() == DisconnectRoundState.ForfeitInRound;
                        await ShowLastRoundResultsPopupAsync(shouldShowNewUi, processResponse.city_id, processResponse,
                            controller.ViewContext, forfeitInRound, token);
                        _cityProgressHandler.HandleCityProgress(
                            CityProgressDataConverter.ConvertToCityProgressesModels(processResponse.city_progress));
                        
                        await _cityDisconnectRewardsHandler.HandleAsync(controller, processResponse,
                            isOutGameBingoLeft: false, shouldShowNewUi);

                        return new OperationResult<ProcessRoundResponse>(processRoundOperation.Result.Data);
                    }
                }
            }

            return new OperationResult<ProcessRoundResponse>();
        }
        
        /// <summary>
        /// The process round response itself is the reward source. Only rewards marked for the last
        /// round results popup are converted to models. The two popup commands take forfeitInRound
        /// and viewContext in different argument orders.
        /// </summary>
        private Task ShowLastRoundResultsPopupAsync(
            bool shouldShowNewUi, int cityId,
            IDataEnumerator<RewardDto> rewardEnumerator, IViewContext viewContext, bool forfeitInRound, CancellationToken token)
        {
            var rewards = rewardEnumerator.Enumerate()
                .Where(r => r.IsDisplayedInLastRoundResultsPopup())
                .Select(r => r.ToModel())
                .ToArray();
            return shouldShowNewUi
                ? _showLastRoundResultsExtendedPopupCommand.ExecuteAsync(rewards, cityId, forfeitInRound, viewContext, token)
                : _showLastRoundResultsPopupCommand.ExecuteAsync(rewards, cityId, viewContext, forfeitInRound, token);
        }

        /// <summary>
        /// Shows the refund popup, then processes the round once the popup's show task ends or it
        /// is clicked. Cancellation at creation or after the wait returns the empty result created
        /// first.
        /// </summary>
        private async Task<OperationResult<UniformResponse<ProcessRoundResponse>>> ProcessRoundRefundWithPopupAsync(DisconnectResponse disconnectResponse, DisconnectParameters parameters, IViewContext viewContext, CancellationToken token)
        {
            var processRoundOperation = new OperationResult<UniformResponse<ProcessRoundResponse>>();
            var refunds = disconnectResponse.refunds.Select(r => r.ToModel()).ToArray();
            // Computed from the server's round event, not from the parameters, and passed to the
            // popup command along with whether the player left actively.
            var isUserWaitingRoundState = disconnectResponse.round_event.IsUserWaitingRoundState();
            
            var createPopupOperation = await _createRoundRefundPopupCommand.ExecuteAsync(
                refunds, disconnectResponse.city_id, viewContext, isUserWaitingRoundState, parameters.IsLeftActively, token);
            if (createPopupOperation.IsCancelled) return processRoundOperation;
            using (var popup = createPopupOperation.Result)
            {
                if (!token.IsCancellationRequested)
                {
                    // Not awaited, so the popup flow never waits for the event stream. The event
                    // is skipped when the token is already cancelled.
                    _eventStream.SendAsync(GeneratedEvents.SHOW_REFUND_POPUP(true, parameters.SfsId, parameters.RoundPurchaseId));
                }


                await Task.WhenAny(
                    _showPopupCommand.ShowPopupAsync(popup, viewContext, token),
                    TaskUtils.FromEvent(e => popup.Clicked += e, e => popup.Clicked -= e, token));
                if (token.IsCancellationRequested) return processRoundOperation;
            // The spinner and child context cover only the process round call. After that the
            // popup is closed explicitly before it is disposed.
            using (popup.ShowSpinner(viewContext))
            using (var childContext = viewContext.CreateChild())
            {
                processRoundOperation = await ProcessRoundRewardAsync(
                    disconnectResponse, parameters.IsLeftActively, childContext, token);
            }

            popup.DoClose(Unit.Nothing);
            }
            
            return processRoundOperation;
        }
        
        /// <summary>
        /// isForfeit receives IsLeftActively from both callers. With a null or empty refunds list
        /// the trigger source is ServerIsEmptyAndHasPendingError; otherwise it is Command.
        /// </summary>
        private Task<OperationResult<UniformResponse<ProcessRoundResponse>>> ProcessRoundRewardAsync(
            DisconnectResponse disconnectResponse, bool isForfeit, IViewContext viewContext, CancellationToken token)
        {
            var triggerSource = disconnectResponse.refunds.IsNullOrEmpty()
                ? TriggerSource.ServerIsEmptyAndHasPendingError
                : TriggerSource.Command;
            return _processRoundCommand.ExecuteAsync(
                disconnectResponse.round_id, triggerSource, isForfeit, viewContext, token);
        }

        /// <summary>
        /// Wait applied by both retry handlers before the strategy tries the request again.
        /// </summary>
        private static readonly TimeSpan StatusProcessingDelay = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Unknown-transaction and in-progress retries share one counter in DisconnectAsync, so
        /// these two limits are not independent.
        /// </summary>
        private const int StatusNotFoundAttempts = 1;
        private const int StatusProcessingAttempts = 2;

        /// <summary>
        /// These strings are compared against the ErrorDescription of an HTTP 500 disconnect
        /// response in CallDisconnectAsync.
        /// </summary>
        private const string RoundResultsAreInProgress = "ROUND_RESULTS_ARE_IN_PROGRESS";
        private const string UnknownTransactionRoundIdParam = "UNKNOWN_TRANSACTION_ROUND_ID_PARAM";
        private const string TransactionAlreadyProcessedParam = "TRANSACTION_ALREADY_PROCESSED";
        private const string DisconnectMissingRoundPurchaseIdParam = "DISCONNECT_MISSING_ROUND_PURCHASE_ID_PARAM";
        /// <summary>
        /// The values of round_type that ProcessRewardsAsync acts on. Any other value returns an
        /// empty result.
        /// </summary>
        private const string RoundTypeRefund = "refund";
        private const string RoundTypeReward = "reward";

        /// <summary>
        /// Returns both the captured NoResponseException, if any, and the disconnect result, so the
        /// popup flow can decide whether to offer a retry. The error code given to the
        /// NoResponseException handler differs for forfeits and losses.
        /// </summary>
        private async Task<Tuple<NoResponseException, OperationResult<DisconnectResponse>>> DisconnectAsync(
            int cityId, int sfsId, string gameId, string roundPurchaseId, bool isForfeit, IViewContext viewContext, CancellationToken token)
        {
            var retryCount = 0;
            var errorCodeForceHandling = isForfeit ? ErrorCodes.CityDisconnectAfterForfeit : ErrorCodes.CityDisconnectAfterLose;
            NoResponseException noResponseException = null;
            // The handler only records the exception instead of acting on it, and the caller
            // inspects it.
            var operation = await _strategyFactory().ExecuteIf<NoResponseException>(errorCodeForceHandling, e =>
                {
                    noResponseException = e;
                    return Task.CompletedTask;
                }, null, $"CityId: {cityId}, SfsId: {sfsId}, gameId: {gameId}, RoundPurchaseId: {roundPurchaseId}")
                .ExecuteAndRetryIf<UnknownRoundTransactionIdException>(e => HandleUnknownRoundTransactionIdExceptionAsync(e, retryCount),
                    e => retryCount++ < StatusNotFoundAttempts)
                .ExecuteAndRetryIf<RoundResultsAreInProgressException>(HandleRoundResultsAreInProgressExceptionAsync,
                    e => isForfeit && retryCount++ < StatusProcessingAttempts)
                .ExecuteIf<UnknownRoundTransactionIdException>(ErrorCodes.InvalidInputFormat, 
                    e => HandleUnknownRoundTransactionIdExceptionAsync(e))
                .ExecuteIf<TransactionAlreadyProcessedException>(ErrorCodes.InvalidInputFormat,
                    e => HandleTransactionAlreadyProcessedExceptionAsync(e))
                .ExecuteIf<CityDisconnectException>(ErrorCodes.CityDisconnect, e => 
                    HandleCityDisconnectExceptionAsync(e, isForfeit, viewContext, token))
                .ForSilentRequest(ErrorCodes.CityDisconnect)
                .Build<UniformResponse<DisconnectResponse>>()
                .ExecuteAsync(() => CallDisconnectAsync(cityId, sfsId, gameId, roundPurchaseId), token);
            // Only a cancellation that came from the token is reported. A cancelled operation with
            // the token still live is not reported.
            if (operation.IsCancelled && token.IsCancellationRequested)
            {
                _errorHandler.Handle(
                    new ReportableError(ErrorCodes.CancelledEndpointQuery,
                                        $"CityId: {cityId}, SfsId: {sfsId}, GameId: {gameId}, RoundPurchaseId: {roundPurchaseId}"));
            }
            // Copies out just the payload Data of a completed uniform response; otherwise the
            // result is empty.
            return new Tuple<NoResponseException, OperationResult<DisconnectResponse>>(noResponseException, 
                operation.IsCompleted ? new OperationResult<DisconnectResponse>(operation.Result.Data) : new OperationResult<DisconnectResponse>());
        }

        /// <summary>
        /// Retry handler: reports the unknown transaction id with the current shared counter value,
        /// then waits three seconds before the next attempt.
        /// </summary>
        private Task HandleUnknownRoundTransactionIdExceptionAsync(UnknownRoundTransactionIdException exception, int retryCount)
        {
            _errorHandler.Handle(new ReportableError(ErrorCodes.InvalidInputFormat,
                $"Unknow transaction round id parameter, Retry Count: {retryCount}", exception));
            return Task.Delay(StatusProcessingDelay);
        }

        /// <summary>
        /// Fallback for unknown transaction ids: records BingoDisconnectAlreadyProcessed as the
        /// pending error for later handling and does not retry.
        /// </summary>
        private Task HandleUnknownRoundTransactionIdExceptionAsync(UnknownRoundTransactionIdException exception)
        {
            _roundPendingDataHolder.PendingError = PendingError.BingoDisconnectAlreadyProcessed;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Records the same pending error as the unknown-id fallback, since the server reports the
        /// round as already processed.
        /// </summary>
        private Task HandleTransactionAlreadyProcessedExceptionAsync(TransactionAlreadyProcessedException exception)
        {
            _roundPendingDataHolder.PendingError = PendingError.BingoDisconnectAlreadyProcessed;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Forfeits only record a pending error. Losses show the oops popup in its
        /// calculation-in-progress form and wait for it to finish.
        /// </summary>
        private async Task HandleCityDisconnectExceptionAsync(CityDisconnectException exception, bool isForfeit, IViewContext viewContext, CancellationToken token)
        {
            if (isForfeit)
            {
                _roundPendingDataHolder.PendingError = PendingError.BingoDisconnectAlreadyProcessed;
            }
            else
            {
                await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token,
                    popup => popup.AsCalculationInProgress());
            }
        }
        
        /// <summary>
        /// Reports the in-progress state and then waits three seconds, which is the wait before the
        /// strategy retries the request.
        /// </summary>
        private Task HandleRoundResultsAreInProgressExceptionAsync(RoundResultsAreInProgressException exception)
        {
            _errorHandler.Handle(new ReportableError(ErrorCodes.RoundResultsAreInProgress,
                $"Round Results are in progress", exception));
            return Task.Delay(StatusProcessingDelay);
        }
        
        /// <summary>
        /// Turns HTTP 500 failures into typed exceptions according to the server's error
        /// description, which the strategy in DisconnectAsync then dispatches on. Successful
        /// responses and failures with other error codes are returned unchanged.
        /// </summary>
        private async Task<UniformResponse<DisconnectResponse>> CallDisconnectAsync(int cityId, int sfsId, string gameId, string roundPurchaseId)
        {
            var response = await _endRoundApi.DisconnectAsync(cityId, sfsId, gameId, roundPurchaseId);
            // The message carries only request identifiers, and the same text goes into every
            // thrown exception.
            if (!response.IsSuccessful && response.ErrorCode == 500)
            {
                var message = $"CityId: {cityId}, SfsId: {sfsId}, GameId: {gameId}, RoundPurchaseId: {roundPurchaseId}";
                switch (response.ErrorDescription)
                {
                    // Error - can't finish any attempts. Bingo already processed, and flow will be continued as normal
                    case TransactionAlreadyProcessedParam:
                        throw new TransactionAlreadyProcessedException(response.ErrorCode, message);

                    // Race condition: state will be resolved eventually
                    case UnknownTransactionRoundIdParam:
                    case DisconnectMissingRoundPurchaseIdParam:
                        throw new UnknownRoundTransactionIdException(response.ErrorCode, message);

                    // You can wait. Server is still processing
                    case RoundResultsAreInProgress:
                        throw new RoundResultsAreInProgressException(response.ErrorCode, message);
                    default:
                        // Any 500 description not listed above maps to the general exception.
                        // DisconnectAsync handles that case with the CityDisconnect error code.
                        throw new CityDisconnectException(response.ErrorCode, message);
                }
            }

            return response;
        }
    }

    /// <summary>
    /// Raised by CallDisconnectAsync for HTTP 500 disconnect errors with an unrecognised
    /// description. It carries the response's numeric error code next to the message.
    /// </summary>
    internal class CityDisconnectException : AppException
    {
        public readonly long ErrorCode;

        public CityDisconnectException(long errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
