/*
 * Asks the server to cook one dish for the current chef session and reports the outcome as a
 * ChefApiCommandResult. The execution strategy comes from the cook strategy factory's single-cook
 * variant, and the response handler maps the operation result to a command result. Listeners hear
 * CookingStarted before the request and ChefDataUpdated with CookDataReceived only on success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefCookCommand : IRequestChefCookCommand
    {
        private readonly ChefSession _session;
        private readonly IChefApi _chefApi;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IRequestChefCookExecutionStrategyFactory _strategyFactory;
        private readonly IChefBaseResponseHandler<ChefCookResponseDto> _responseHandler;

        public RequestChefCookCommand(ChefSession session,
            IChefApi chefApi,
            ChefEventAggregator eventAggregator,
            IRequestChefCookExecutionStrategyFactory strategyFactory,
            IChefBaseResponseHandler<ChefCookResponseDto> responseHandler)
        {
            _session = session;
            _chefApi = chefApi;
            _eventAggregator = eventAggregator;
            _strategyFactory = strategyFactory;
            _responseHandler = responseHandler;
        }

        public async Task<ChefApiCommandResult> ExecuteAsync(int dishId, ChefDishOpenSource source, IViewContext viewContext,
            CancellationToken token)
        {
            // An already-cancelled token returns Failed before any strategy is built or event
            // raised, so CookingStarted is not raised for a request that never starts.
            if (token.IsCancellationRequested)
            {
                return ChefApiCommandResult.Failed;
            }

            var strategy = _strategyFactory.CreateForSingleCook(viewContext, token);
            // Raised before the request is awaited, so listeners are told cooking started even if
            // the request later fails or is cancelled.
            _eventAggregator.CookingStarted.Raise();
            var handler = _responseHandler;
            var operationResult = await strategy
                .ExecuteAsync(async () => await _chefApi.CookAsync(_session.Id, dishId, source), token);
            // The handler maps the operation result synchronously; only Succeed leads to the
            // data-updated event below.
            var result = handler.HandleAsCommandResult(operationResult);
            if (result == ChefApiCommandResult.Succeed)
            {
                _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.CookDataReceived);
            }
            return result;
        }
    }
}
