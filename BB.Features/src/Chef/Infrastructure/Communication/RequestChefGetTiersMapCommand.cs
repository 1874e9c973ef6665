/*
 * Fetches the chef tiers map and turns the response DTO into a ChefTiersMapModel. The request runs
 * through a network execution strategy configured like the other chef commands, using the
 * tiers-data error for the recoverable-error popup. A completed operation is transformed, which
 * also raises ChefDataUpdated with TiersMapDataReceived; anything else yields an empty
 * OperationResult and raises no event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using Core;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefGetTiersMapCommand : IRequestChefGetTiersMapCommand
    {
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly ChefEventAggregator _eventAggregator;

        public RequestChefGetTiersMapCommand(
            IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, 
            ChefEventAggregator eventAggregator)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _eventAggregator = eventAggregator;
        }

        public async Task<IOperationResult<ChefTiersMapModel>> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // GetTiersMapAsync is passed as a method group without any session id, unlike the
            // session-bound chef calls.
            var operationResult = await _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefGetTiersDataError, viewContext, token)
                .Build<ChefGetTiersMapResponseDto>()
                .ExecuteAsync(_chefApi.GetTiersMapAsync, token);
            
            // Only IsCompleted leads to conversion; every other state returns the parameterless
            // OperationResult, which carries no model.
            return operationResult.IsCompleted
                ? TransformOperationResult(operationResult.Result)
                : new OperationResult<ChefTiersMapModel>();
        }

        private OperationResult<ChefTiersMapModel> TransformOperationResult(ChefGetTiersMapResponseDto request)
        {
            // The event is raised before ToModel runs, and so before the converted model reaches
            // the caller.
            _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.TiersMapDataReceived);
            return new OperationResult<ChefTiersMapModel>(request.ToModel());
        }
    }
}
