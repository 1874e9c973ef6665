/*
 * Wraps the PvP API calls in network execution strategies and turns their response DTOs into
 * models. Each public call builds a fresh strategy tagged with its own error code and hands it to
 * CallAndConvertAsync, which runs the request and converts the response. The call yields an empty
 * result when cancelled. Processing duel results alone gets a retry strategy whose count, delay
 * and error reporting come from the dynamic config read once in the constructor. Sending an
 * impression bypasses strategies and conversion entirely.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Pvp.Core.Communication.Converters;
using BB.Features.Pvp.Core.Communication.Dtos.Impressions;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.ErrorContexts;
using BB.Features.Pvp.Duel;
using Core;
using Telrania.Http.Exceptions;

namespace BB.Features.Pvp.Core.Communication.Api
{
    internal class PvpCommunicationService : IPvpCommunicationService
    {
        private readonly IPvpApi _pvpApi;
        private readonly IPvpConverter _converter;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// These three values are copied from the dynamic config at construction, so later config
        /// changes do not affect an existing instance.
        /// </summary>
        private readonly bool _reportErrorsOnProcessDuelResultsRetry;
        private readonly int _processDuelResultsRetryCount;
        private readonly int _processDuelResultsRetryDelayMs;

        public PvpCommunicationService(
            IPvpApi pvpApi,
            IPvpConverter converter,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IErrorHandler errorHandler,
            IPvpDynamicConfig dynamicConfig)
        {
            _pvpApi = pvpApi;
            _converter = converter;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _errorHandler = errorHandler;
            _reportErrorsOnProcessDuelResultsRetry = dynamicConfig.ReportErrorsOnProcessDuelResultsRetry;
            _processDuelResultsRetryCount = dynamicConfig.ProcessDuelResultsRetryCount;
            _processDuelResultsRetryDelayMs = dynamicConfig.ProcessDuelResultsRetryDelayMs;
        }

        public Task<IOperationResult<PvpBuyTicketsModel>> BuyTicketsAsync(int id, CancellationToken token)
        {
            // The number is the error code handed to the silent-request strategy for this call;
            // each operation passes its own.
            return CallAndConvertAsync(
                CreateDefaultExecutionStrategy<Dtos.PvpBuyTicketsResponse>(113023), 
                () => _pvpApi.BuyTicketsAsync(id), 
                _converter.ConvertToBuyTicketsModel, 
                token);
        }

        public Task<IOperationResult<PvpArenaPurchaseModelBase>> PurchaseArenaAsync(int id, int arenaId, CancellationToken token)
        {
            return CallAndConvertAsync(
                CreateDefaultExecutionStrategy<Dtos.PvpArenaPurchaseResponse>(113006), 
                () => _pvpApi.PurchaseArenaAsync(id, arenaId), 
                _converter.ConvertToArenaPurchaseModel, 
                token);
        }

        public Task<IOperationResult<PvpEventModel>> GetEventInfoAsync(int id, CancellationToken token)
        {
            return CallAndConvertAsync(
                CreateDefaultExecutionStrategy<Dtos.PvpGetLobbyResponse>(113009), 
                () => _pvpApi.GetLobbyDataAsync(id), 
                _converter.ConvertToEventInfoModel, 
                token);
        }

        public Task<IOperationResult<PvpDuelResultsModel>> ProcessDuelResultsAsync(int id, string gameId, CancellationToken token)
        {
            // Unlike the other calls, this one can retry, using the configured delay and retry
            // count.
            return CallAndConvertAsync(
                CreateProcessDuelResultsExecutionStrategy<Dtos.PvpDuelResultsResponse>(
                    113011, 
                    _processDuelResultsRetryDelayMs, 
                    _processDuelResultsRetryCount), 
                () => _pvpApi.ProcessDuelResultsAsync(id, gameId), 
                _converter.ConvertToDuelResultsModel, 
                token);
        }

        public Task<IOperationResult<PvpDuelResultsModel>> CompleteTutorialAsync(int id, CancellationToken token)
        {
            return CallAndConvertAsync(
                CreateDefaultExecutionStrategy<Dtos.PvpDuelResultsResponse>(113021), 
                () => _pvpApi.CompleteTutorialAsync(id), 
                _converter.ConvertToDuelResultsModel, 
                token);
        }

        /// <summary>
        /// Returns the API task directly: no execution strategy, error code, cancellation token or
        /// model conversion is involved.
        /// </summary>
        public Task SendImpressionAsync(int id, string userId, PvpImpressions impression)
        {
            return _pvpApi.SendImpressionAsync(id, impression);
        }

        public Task<IOperationResult<PvpCloseModel>> CloseAsync(int id, CancellationToken token)
        {
            return CallAndConvertAsync(
                CreateDefaultExecutionStrategy<Dtos.PvpCloseResponse>(113022), 
                () => _pvpApi.CloseAsync(id), 
                _converter.ConvertToCloseModel, 
                token);
        }

        /// <summary>
        /// Runs the request through the strategy, then converts the response with modelFactory. A
        /// cancelled strategy result or a cancelled token yields an OperationResult with no model,
        /// and conversion is skipped.
        /// </summary>
        private static async Task<IOperationResult<TModel>> CallAndConvertAsync<TResponse, TModel>(
            IExecutionStrategy<TResponse> executionStrategy, 
            Func<Task<TResponse>> executeFunc, 
            Func<TResponse, TModel> modelFactory, 
            CancellationToken cancellationToken)
        {
            var result = await executionStrategy.ExecuteAsync(executeFunc, cancellationToken);
            // The token is checked as well, so a cancellation that arrives after the strategy
            // finished still discards the response.
            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<TModel>();
            }

            var model = modelFactory(result.Result);
            return new OperationResult<TModel>(model);
        }

        private IExecutionStrategy<TResponse> CreateDefaultExecutionStrategy<TResponse>(int errorCode)
        {
            return _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(errorCode)
                .Build<TResponse>();
        }

        /// <summary>
        /// retryAttempt is captured by both lambdas and lives for this one strategy, so each
        /// ProcessDuelResultsAsync call starts counting from zero. The predicate compares before
        /// incrementing, and the increment runs even when IsRetryRequired later returns false. With
        /// maxRetryCount 2, the counter values 0, 1 and 2 pass the check, allowing at most three
        /// retries.
        /// </summary>
        private IExecutionStrategy<TResponse> CreateProcessDuelResultsExecutionStrategy<TResponse>(int errorCode, int retryDelay, int maxRetryCount)
        {
            var retryAttempt = 0;

            return _networkExecutionStrategyBuilderFactory()
                .ExecuteAndRetryIf<NoResponseException>(
                    _ => HandleProcessDuelResultsRequestExceptionAsync(retryDelay, retryAttempt), 
                    _ => retryAttempt++ <= maxRetryCount && IsRetryRequired(_))
                .ForSilentRequest(errorCode)
                .Build<TResponse>();
        }

        /// <summary>
        /// Reports the failure with error code 113013 and the current attempt number only when the
        /// config enables it, then waits retryDelay milliseconds before the next attempt.
        /// </summary>
        private Task HandleProcessDuelResultsRequestExceptionAsync(int retryDelay, int retryAttempt)
        {
            if (_reportErrorsOnProcessDuelResultsRetry)
            {
                _errorHandler.Handle(new ReportableError(113013, "Request process duel results failed")
                {
                    ErrorContext = new PvpProcessDuelResultsErrorContext(retryAttempt)
                });
            }

            return Task.Delay(retryDelay);
        }

        /// <summary>
        /// Recurses to the innermost exception and decides from that one alone, so an outer
        /// HttpRequestException wrapping some other inner exception gives false. A retry is wanted
        /// only when that innermost exception is an HttpRequestException whose message contains
        /// "Conflict", ignoring case. For example, a message mentioning "409 (Conflict)" gives
        /// true.
        /// </summary>
        private static bool IsRetryRequired(Exception exception)
        {
            if (exception.InnerException != null)
            {
                return IsRetryRequired(exception.InnerException);
            }

            var httpRequestException = exception as HttpRequestException;
            if (httpRequestException != null)
            {
                return httpRequestException.Message.IndexOf(
                    System.Net.HttpStatusCode.Conflict.ToString(),
                    StringComparison.OrdinalIgnoreCase) >= 0;
            }

            return false;
        }
    }
}
