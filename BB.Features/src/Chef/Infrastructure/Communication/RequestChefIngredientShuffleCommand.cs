/*
 * Asks the server to shuffle an ingredient from a chest for a chef and converts the reply into a
 * ChefIngredientShuffleResultModel. The request carries the chef id, ingredient id, chest uuid and
 * amount, and runs through a network execution strategy followed by the non-generic chef base
 * response handler with the controller. Only a completed operation is converted; otherwise an
 * empty OperationResult is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Execution;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using Core;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefIngredientShuffleCommand : IRequestChefIngredientShuffleCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        /// <summary>
        /// Declared with the non-generic handler interface, so its HandleResponseAsync takes the
        /// ChefIngredientShuffleResponse task without the handler being typed to that DTO.
        /// </summary>
        private readonly IChefBaseResponseHandler _responseHandler;

        public RequestChefIngredientShuffleCommand(Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefApi chefApi, IChefBaseResponseHandler responseHandler)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _responseHandler = responseHandler;
        }

        public async Task<IOperationResult<ChefIngredientShuffleResultModel>> ExecuteAsync(ControllerBase controller, int chefId, int ingredientId, string chestUuid, long ingredientAmount, IViewContext viewContext, CancellationToken token)
        {
            IExecutionStrategy<ChefIngredientShuffleResponse> strategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefIngredientShuffleDataError, viewContext, token)
                .Build<ChefIngredientShuffleResponse>();
            // ingredientAmount is passed as a long, unchanged, along with the chest uuid string
            // and both ids; chefId comes from the caller, not from a session.
            var requestOperation = await _responseHandler.HandleResponseAsync(controller, strategy.ExecuteAsync(async () => await _chefApi.ShuffleIngredientAsync(chefId, ingredientId, chestUuid, ingredientAmount), token));
            // ChefIngredientShuffleResultModelConverter runs only when IsCompleted is true; any
            // other state returns the parameterless OperationResult, which carries no model.
            return requestOperation.IsCompleted ? new OperationResult<ChefIngredientShuffleResultModel>(ChefIngredientShuffleResultModelConverter.Convert(requestOperation.Result)) : new OperationResult<ChefIngredientShuffleResultModel>();
        }
    }
}
