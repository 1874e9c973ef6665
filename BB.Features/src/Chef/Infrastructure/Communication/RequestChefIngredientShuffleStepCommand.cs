/*
 * Fetches one step of an ingredient shuffle for a staged chest, retrying on failure. ExecuteAsync
 * builds a network strategy and runs the API call through it. It hands the outcome to the base
 * response handler and converts a completed response into a ChefIngredientShuffleResultModel.
 * HandleRequestExceptionAsync is the retry hook: it may report the failure and then returns the
 * pause before the next try. Both the reporting and the pause come from the shuffles dynamic
 * config.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefIngredientShuffleStepCommand : IRequestChefIngredientShuffleStepCommand
    {
        private readonly IChefShufflesDynamicConfig _shufflesDynamicConfig;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly IErrorHandler _errorHandler;
        private readonly IChefBaseResponseHandler _responseHandler;

        public RequestChefIngredientShuffleStepCommand(IChefShufflesDynamicConfig shufflesDynamicConfig,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, IChefApi chefApi,
            IErrorHandler errorHandler, IChefBaseResponseHandler responseHandler)
        {
            _shufflesDynamicConfig = shufflesDynamicConfig;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _errorHandler = errorHandler;
            _responseHandler = responseHandler;
        }

        public async Task<IOperationResult<ChefIngredientShuffleResultModel>> ExecuteAsync(ControllerBase controller,
            int chefId, string chestUuid, int stepNumber, CancellationToken token)
        {
            // The retry lambda captures this local, so each run reads the current value and then
            // increments it. The first retry reports attempt 1, the next attempt 2, and so on.
            var retryAttemptNumber = 1;
            // Errors with codes 410 and 55280 go to IgnoreIf predicates. AppException goes to the
            // retry hook with the chest and step, so each report names them.
            var reqistrResult = _networkExecutionStrategyBuilderFactory()
                .IgnoreIf<ApiResponseException>(e =>
                {
                    return e.ErrorCode == 410;
                })
                .IgnoreIf<ApiResponseException>(e =>
                {
                    return e.ErrorCode == 55280;
                })
                .ExecuteAndRetryIf<AppException>
                (
                    e => HandleRequestExceptionAsync(e, chestUuid, stepNumber, retryAttemptNumber++)
                )
                .Build<ChefIngredientShuffleResponse>()
                .ExecuteAsync(() => _chefApi.GetShuffleIngredientStepAsync(chefId, chestUuid, stepNumber), token);

            // The handler receives the controller together with the strategy's outcome.
            var response = await _responseHandler.HandleResponseAsync(controller, reqistrResult);

            // IsCompleted picks the branch. A completed response is converted to the shuffle
            // result model; otherwise a result built without a model is returned.
            return response.IsCompleted
                ? new OperationResult<ChefIngredientShuffleResultModel>(
                    ChefIngredientShuffleResultModelConverter.Convert(response.Result))
                : new OperationResult<ChefIngredientShuffleResultModel>();
        }

        private Task HandleRequestExceptionAsync(AppException exception, string chestUuid, int stepNumber,
            int retryAttemptNumber)
        {
            // Reporting happens only when the config flag is on; the delay below runs either way.
            if (_shufflesDynamicConfig.ReportErrorsOnRetry)
            {
                _errorHandler.Handle(new ReportableError(Errors.ChefIngredientShuffleDataError,
                    $"Request Chef ingredient shuffle step #: {stepNumber} for chest Uuid: {chestUuid} failed. Retry attempt #: {retryAttemptNumber}",
                    exception));
            }

            // The returned delay is the pause before the next try. For example, a
            // RequestRetryIntervalMs of 500 gives a half-second wait.
            return Task.Delay(_shufflesDynamicConfig.RequestRetryIntervalMs);
        }
    }
}
