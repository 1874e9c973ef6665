/*
 * Runs a multiple cook for one dish in the current chef session. ExecuteAsync gets a strategy from
 * the cook strategy factory and raises CookingStarted. It then calls the API with the session id
 * and maps the outcome to a command result through the base response handler. On success it raises
 * ChefDataUpdated and reads how many dishes were cooked.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefMultipleCookCommand : IRequestChefMultipleCookCommand
    {
        private readonly ChefSession _session;
        private readonly IChefApi _chefApi;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IRequestChefCookExecutionStrategyFactory _strategyFactory;
        private readonly IChefBaseResponseHandler<ChefMultipleCookResponseDto> _baseResponseHandler;

        public RequestChefMultipleCookCommand(ChefSession session, IChefApi chefApi,
            ChefEventAggregator eventAggregator, IRequestChefCookExecutionStrategyFactory strategyFactory,
            IChefBaseResponseHandler<ChefMultipleCookResponseDto> baseResponseHandler
        )
        {
            _session = session;
            _chefApi = chefApi;
            _eventAggregator = eventAggregator;
            _strategyFactory = strategyFactory;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task<ChefMultipleCookResult> ExecuteAsync(
            ControllerBase controller,
            int dishId,
            ChefDishOpenSource source,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // A token that is already cancelled returns Failed with zero cooked, before any
            // strategy, event or request.
            if (token.IsCancellationRequested)
            {
                return new ChefMultipleCookResult(ChefApiCommandResult.Failed, 0);
            }

            var strategy = _strategyFactory.CreateForMultipleCook(viewContext, token);

            // Raised before the request, so it fires even when the request later fails.
            _eventAggregator.CookingStarted.Raise();

            var result = await strategy.ExecuteAsync(
                () => _chefApi.MultipleCookAsync(_session.Id, dishId, source),
                token
            );

            var commandResult = _baseResponseHandler.HandleAsCommandResult(result);
            var cookedAmount = 0;

            // cookedAmount is read from the response only on Succeed; any other result leaves it
            // at 0.
            if (commandResult == ChefApiCommandResult.Succeed)
            {
                _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.CookDataReceived);
                cookedAmount = result.Result.cookedAmount;
            }

            return new ChefMultipleCookResult(commandResult, cookedAmount);
        }
    }
}
