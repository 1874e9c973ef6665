/*
 * Loads the chef data for the current session and reports a ChefApiCommandResult together with any
 * exception seen during the request. A local variable captured by an
 * ExecuteAndContinueIf<Exception> step records the exception, while the response handler turns the
 * operation result into a command result. On Failed the chef is closed unless the token was
 * cancelled, and on Succeed ChefDataUpdated is raised with GetDataReceived; any other value gets
 * neither action.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Execution;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.ErrorHandling;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefGetDataCommand : IRequestChefGetDataCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _session;
        private readonly ChefEventAggregator _eventAggregator;
        /// <summary>
        /// The navigation service is resolved through its factory only at the moment a failed load
        /// needs CloseChef, not in the constructor.
        /// </summary>
        private readonly Func<IChefNavigationService> _navigationServiceFactory;
        private readonly IChefBaseResponseHandler<ChefGetDataResponseDto> _baseResponseHandler;

        public RequestChefGetDataCommand(IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ChefSession session,
            ChefEventAggregator eventAggregator,
            Func<IChefNavigationService> navigationServiceFactory,
            IChefBaseResponseHandler<ChefGetDataResponseDto> baseResponseHandler)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _session = session;
            _chefApi = chefApi;
            _eventAggregator = eventAggregator;
            _navigationServiceFactory = navigationServiceFactory;
            _baseResponseHandler = baseResponseHandler;
        }
        
        public async Task<ChefRequestDataResult> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // Captured by the lambda below, which overwrites it with each exception the step
            // receives; it stays null if none reaches it.
            Exception requestException = null;
            var strategy = _networkExecutionStrategyBuilderFactory()
                .ExecuteAndContinueIf<Exception>(exception =>
                {
                    // The step only records the exception and returns a completed task;
                    // connection, ignore and popup handling are left to the steps that follow in
                    // the chain.
                    requestException = exception;
                    return Task.CompletedTask;
                })
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefGetDataError, viewContext, token)
                .Build<ChefGetDataResponseDto>();
            var handler = _baseResponseHandler;
            // The session id is read when the request lambda runs inside the strategy.
            var operationResult = await strategy.ExecuteAsync(async () => await _chefApi.GetDataAsync(_session.Id), token);
            var commandResult = handler.HandleAsCommandResult(operationResult);
            // Built before the switch, so the captured exception reaches the caller alongside the
            // command result whichever branch runs.
            var requestDataResult = new ChefRequestDataResult(commandResult, requestException);
            switch (commandResult)
            {
                case ChefApiCommandResult.Failed:
                    // When the token is cancelled, a failed load leaves the chef open instead of
                    // closing it.
                    if (!token.IsCancellationRequested)
                    {
                        _navigationServiceFactory().CloseChef();
                    }
                    break;
                case ChefApiCommandResult.Succeed:
                    // Only a successful load notifies listeners; a failed one leaves
                    // ChefDataUpdated silent.
                    _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.GetDataReceived);
                    break;
            }
            return requestDataResult;
            
        }
    }
}
