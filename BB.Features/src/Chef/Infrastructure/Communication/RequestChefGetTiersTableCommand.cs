/*
 * Builds a fresh network strategy that shows a connection-lost popup, silently ignores API error
 * code 410 and shows the tiers-benefits error popup for recoverable failures, then runs the
 * tiers-table request and converts a completed response into the domain model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using Core;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <summary>
    /// Fetches the tiers table. Unlike the tiers map, it raises no data-updated event.
    /// </summary>
    internal class RequestChefGetTiersTableCommand : IRequestChefGetTiersTableCommand
    {
        private readonly IChefApi _chefApi;
        /// <summary>
        /// This is a factory rather than a builder, and it is called once per ExecuteAsync, so each
        /// request gets its own handler chain.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        public RequestChefGetTiersTableCommand(IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
        }

        /// <summary>
        /// The viewContext and token go both to the popup handlers and to the strategy run. The
        /// caller gets the converted table only when the operation completed.
        /// </summary>
        public async Task<IOperationResult<ChefTiersTableModel>> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            var operationResult = await _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefGetTiersBenefitsDataError, viewContext, token)
                .Build<ChefGetTiersTableResponseDto>()
                .ExecuteAsync(_chefApi.GetTiersTableAsync, token);
            
            // Only a completed operation is converted; any other outcome returns an empty result.
            return operationResult.IsCompleted
                ? new OperationResult<ChefTiersTableModel>(operationResult.Result.ToModel())
                : new OperationResult<ChefTiersTableModel>();
        }
    }
}
