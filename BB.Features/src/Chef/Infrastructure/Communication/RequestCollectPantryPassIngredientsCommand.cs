/*
 * Sends the player's picked pantry pass ingredients to the chef API and returns the outcome as a
 * ChefApiCommandResult. The call runs through a network execution strategy that is set up on every
 * request. For the given view context, it shows a connection-lost popup when there is no internet
 * and an error popup for recoverable exceptions. The resulting operation goes to the injected
 * result handler. Only on Succeed is ChefDataUpdated raised with PantryPassIngredientsCollected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestCollectPantryPassIngredientsCommand : IRequestCollectPantryPassIngredientsCommand
    {
        /// <summary>
        /// Called once per ExecuteAsync, so each request configures a builder with its own view
        /// context and token.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _session;
        private readonly IChefApiCommandResultHandler<CollectPantryPassIngredientsResponseDto> _resultHandler;
        private readonly ChefEventAggregator _eventAggregator;

        public RequestCollectPantryPassIngredientsCommand(IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ChefSession session, IChefApiCommandResultHandler<CollectPantryPassIngredientsResponseDto> resultHandler,
            ChefEventAggregator eventAggregator)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _session = session;
            _resultHandler = resultHandler;
            _chefApi = chefApi;
            _eventAggregator = eventAggregator;
        }

        public async Task<ChefApiCommandResult> ExecuteAsync(string pantryPassId, IEnumerable<PickedIngredientModel> pickedIngredients,
            IViewContext viewContext, CancellationToken token)
        {
            var executionStrategy =
                _networkExecutionStrategyBuilderFactory().ShowConnectionLostPopupIfNoInternet(viewContext, token)
                    .ShowErrorPopupIfRecoverableException((int) ErrorCode.PantryPassIngredientsReward, viewContext, token)
                    .Build<CollectPantryPassIngredientsResponseDto>();

            // Built into an array before the network call, so the lambda passed to the strategy
            // captures a fixed array and does not re-run the Select each time it is invoked.
            var ingredients = pickedIngredients.Select(x =>
                new IngredientRequestDto() {ingredientId = x.Ingredient.Id, amount = x.PickedAmount}).ToArray();

            // The API call is passed as a lambda, so the strategy decides when to invoke it.
            var operation = await executionStrategy.ExecuteAsync(
                () => _chefApi.CollectPantryPassIngredientsAsync(_session.Id, pantryPassId, ingredients), token);
            // The handler runs before the event is raised, so any data it writes is in place when
            // subscribers react.
            var result = _resultHandler.Handle(operation);
            if (result == ChefApiCommandResult.Succeed)
            {
                _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.PantryPassIngredientsCollected);
            }

            return result;
        }
    }
}
