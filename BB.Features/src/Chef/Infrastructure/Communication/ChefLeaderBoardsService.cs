/*
 * Loads chef leaderboards and sends leaderboard impressions. Fetches first go through silent
 * retries, and each response is checked against a validator. WrapWithSilentRetryAsync repeats a
 * silent request up to a configured count with a delay between tries, and returns the first
 * response that passes validation. Once the retries run out, it makes one final request, corrects
 * an invalid response with the processor, and still converts it. Mismatches between the
 * leaderboard's chef points and the session's value are reported when the dynamic config allows. A
 * disabled leaderboard setting short-circuits to the unavailable tooltip.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.LeaderBoard;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <inheritdoc />
    internal class ChefLeaderBoardsService : IChefLeaderBoardsService
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _chefSession;
        private readonly ILeaderBoardsDynamicConfig _config;
        private readonly ILeaderBoardsResponseValidator _responseValidator;
        private readonly ILeaderBoardsResponseProcessor _responseProcessor;
        private readonly ILeaderBoardsModelConverter _modelConverter;
        private readonly IErrorHandler _errorHandler;
        private readonly IChefNavigationHolder _chefNavigationHolder;
        private readonly IShowLeaderBoardUnavailableTooltipCommand _showLeaderBoardUnavailableTooltipCommand;
        private readonly ChefSettings _settings;

        public ChefLeaderBoardsService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefApi chefApi,
            ChefSession chefSession,
            ILeaderBoardsDynamicConfig config,
            ILeaderBoardsResponseValidator responseValidator,
            ILeaderBoardsResponseProcessor responseProcessor,
            ILeaderBoardsModelConverter modelConverter,
            IErrorHandler errorHandler,
            IChefNavigationHolder chefNavigationHolder,
            IShowLeaderBoardUnavailableTooltipCommand showLeaderBoardUnavailableTooltipCommand,
            ChefSettings settings
        )
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _chefSession = chefSession;
            _config = config;
            _responseValidator = responseValidator;
            _responseProcessor = responseProcessor;
            _modelConverter = modelConverter;
            _errorHandler = errorHandler;
            _chefNavigationHolder = chefNavigationHolder;
            _showLeaderBoardUnavailableTooltipCommand = showLeaderBoardUnavailableTooltipCommand;
            _settings = settings;
        }

        /// <inheritdoc />
        public async Task<IOperationResult<ChefLeaderBoardsModel>> GetLeaderBoardsAsync(IViewContext viewContext, CancellationToken token)
        {
            // When the feature is off, no request is made; the tooltip is shown and an empty
            // result is returned.
            if (!_settings.ChefLeaderBoardEnabled)
            {
                await _showLeaderBoardUnavailableTooltipCommand.ExecuteAsync(viewContext, token);
                return new OperationResult<ChefLeaderBoardsModel>();
            }

            // The silent request is used for the retries; the final fallback request can show the
            // unavailable tooltip on recoverable errors.
            return await WrapWithSilentRetryAsync(
                () => GetLeaderBoardsResponseSilentAsync(token),
                () => GetLeaderBoardsResponseAsync(viewContext, token),
                token);
        }

        /// <inheritdoc />
        public Task<IOperationResult<ChefLeaderBoardsModel>> GetCurrentLeaderBoardAsync(CancellationToken token)
        {
            // Both arguments are silent, so this path never shows UI, even once retries are
            // exhausted.
            return WrapWithSilentRetryAsync(
                () => GetCurrentLeaderBoardResponseSilentAsync(token),
                () => GetCurrentLeaderBoardResponseSilentAsync(token),
                token);
        }

        /// <inheritdoc />
        public async void SendLeaderBoardImpression(ChefLeaderBoardType leaderBoardType, int rank)
        {
            await _networkExecutionStrategyBuilderFactory.Invoke()
                .ForSilentRequest(2216, "Error during leaderboard impression")
                .Build()
                .ExecuteAsync(() => _chefApi.SendLeaderBoardImpressionAsync((int)leaderBoardType, rank), CancellationToken.None);
        }

        private async Task<IOperationResult<ChefLeaderBoardsModel>> WrapWithSilentRetryAsync(
            Func<Task<OperationResult<ChefLeaderBoardsResponse>>> retryFunc,
            Func<Task<OperationResult<ChefLeaderBoardsResponse>>> requestFunc,
            CancellationToken token
        )
        {
            ChefLeaderBoardsResponse response = null;
            int requestAttemptNumber = 0;
            // Post-increment: with RequestRetryCount = 3 the body runs for attempts 1, 2 and 3,
            // and the loop exits with requestAttemptNumber = 4. With a count of 0 the body never
            // runs and the counter ends at 1.
            while (requestAttemptNumber++ < _config.RequestRetryCount)
            {
                OperationResult<ChefLeaderBoardsResponse> retryResult = await retryFunc();

                // An incomplete result (ignored or failed request) just waits and retries; a
                // completed but invalid one is reported and is still kept in response for the
                // fallback.
                if (retryResult.IsCompleted)
                {
                    response = retryResult.Result;
                    if (_responseValidator.Validate(response))
                    {
                        return new OperationResult<ChefLeaderBoardsModel>(_modelConverter.Convert(response));
                    }

                    ReportInconsistentDataError(response, requestAttemptNumber);
                }

                try
                {
                    // The delay also follows the last attempt. Cancelling the token during a delay
                    // ends the whole operation with an empty result.
                    await Task.Delay(_config.RequestRetryIntervalMs, token);
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    return new OperationResult<ChefLeaderBoardsModel>();
                }
            }

            // If some earlier attempt returned data, one more silent request is made; only when
            // nothing ever arrived is requestFunc used, which may surface UI.
            OperationResult<ChefLeaderBoardsResponse> requestResult = response != null
                ? await retryFunc()
                : await requestFunc();
            // If this final request is not completed, response keeps the last data from the loop,
            // and that data is used below.
            if (requestResult.IsCompleted)
            {
                response = requestResult.Result;
                if (!_responseValidator.Validate(response))
                {
                    ReportInconsistentDataError(response, requestAttemptNumber);
                }
            }

            // An empty result is returned only when no request ever completed.
            if (response == null)
            {
                return new OperationResult<ChefLeaderBoardsModel>();
            }

            // Validated a second time, because response may be the loop's or the final request's;
            // invalid data is corrected in place rather than discarded.
            if (!_responseValidator.Validate(response))
            {
                _responseProcessor.Correct(response);
            }

            return new OperationResult<ChefLeaderBoardsModel>(_modelConverter.Convert(response));
        }

        private Task<OperationResult<ChefLeaderBoardsResponse>> GetLeaderBoardsResponseAsync(IViewContext viewContext, CancellationToken token)
        {
            // No connection-lost popup here. A recoverable exception runs the unavailable-tooltip
            // command, and a 410 API error is ignored.
            return _networkExecutionStrategyBuilderFactory.Invoke()
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ExecuteIfRecoverableException(Errors.ChefGetLeaderBoardsDataError, _ => _showLeaderBoardUnavailableTooltipCommand.ExecuteAsync(viewContext, token))
                .Build<ChefLeaderBoardsResponse>()
                .ExecuteAsync(_chefApi.GetLeaderBoardsAsync, token);
        }

        private Task<OperationResult<ChefLeaderBoardsResponse>> GetCurrentLeaderBoardResponseSilentAsync(CancellationToken token)
        {
            return BuildSilentStrategy().ExecuteAsync(_chefApi.GetCurrentLeaderBoardAsync, token);
        }

        private Task<OperationResult<ChefLeaderBoardsResponse>> GetLeaderBoardsResponseSilentAsync(CancellationToken token)
        {
            return BuildSilentStrategy().ExecuteAsync(_chefApi.GetLeaderBoardsAsync, token);
        }

        /// <summary>
        /// Silent strategy: 410 errors and recoverable exceptions are ignored under the leaderboard
        /// error code, so callers just see an incomplete result.
        /// </summary>
        private IExecutionStrategy<ChefLeaderBoardsResponse> BuildSilentStrategy()
        {
            return _networkExecutionStrategyBuilderFactory.Invoke()
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .IgnoreIfRecoverableException(Errors.ChefGetLeaderBoardsDataError)
                .Build<ChefLeaderBoardsResponse>();
        }

        /// <summary>
        /// The config flag can turn off reporting entirely. When it is on, the current user's
        /// points in the response are compared with the session's value.
        /// </summary>
        private void ReportInconsistentDataError(ChefLeaderBoardsResponse response, int requestAttemptNumber)
        {
            if (!_config.ReportInconsistentDataError)
            {
                return;
            }

            // Reads the current leaderboard from the response's own current index, so the response
            // must carry that leaderboard and its current user entry.
            int chefPointsFromLeaderBoard = response.payload.leaderboards[response.payload.current].currentUser.chefPoints;
            int realChefPoints = _chefSession.LeaderBoardConfig.CurrentChefPoints;
            _errorHandler.Handle(new ReportableError(
                2217,
                $"Inconsistent chef leader board data on request attempt #{requestAttemptNumber}: response chef points: {chefPointsFromLeaderBoard}, real chef points: {realChefPoints}. Requested from page: {_chefNavigationHolder.CurrentPage}"));
        }
    }
}
