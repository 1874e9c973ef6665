/*
 * Sends picked pantry pass ingredients to be collected in the current chef session. ExecuteAsync
 * builds a strategy that shows a connection-lost popup when there is no internet and an error
 * popup for recoverable exceptions. It converts the picks to request items, runs the API call, and
 * maps the outcome to a command result. ChefDataUpdated is raised only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Common;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestCollectPantryPassesIngredientsCommand : IRequestCollectPantryPassesIngredientsCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _session;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefBaseResponseHandler<CollectPantryPassesIngredientsResponseDto> _baseResponseHandler;

        public RequestCollectPantryPassesIngredientsCommand(IChefApi chefApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, ChefSession session,
            ChefEventAggregator eventAggregator,
            IChefBaseResponseHandler<CollectPantryPassesIngredientsResponseDto> baseResponseHandler)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _session = session;
            _chefApi = chefApi;
            _eventAggregator = eventAggregator;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task<ChefApiCommandResult> ExecuteAsync(
            IEnumerable<PickedIngredientModel> pickedIngredients,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            var strategy = _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.ChefCollectPantryPassesIngredientsError, viewContext, token)
                .Build<CollectPantryPassesIngredientsResponseDto>();

            // Each pick becomes one item with its ingredient id and picked amount. For example,
            // picks (id 3, amount 5) and (id 7, amount 2) become two items, {3,5} and {7,2}.
            // ToArray runs the projection once, before the request.
            var ingredients = pickedIngredients.Select(x => new IngredientRequestDto
            {
                ingredientId = x.Ingredient.Id,
                amount = x.PickedAmount
            }).ToArray();

            // The session's Id is sent along with the items, and the call runs inside the popup
            // strategy built above.
            var registrResult = await strategy
                .ExecuteAsync(() => _chefApi.CollectPantryPassesIngredientsAsync(_session.Id, ingredients), token);

            var result = _baseResponseHandler.HandleAsCommandResult(registrResult);

            // Only Succeed raises the update event; other results are returned unchanged.
            if (result == ChefApiCommandResult.Succeed)
            {
                _eventAggregator.ChefDataUpdated.Raise(ChefDataUpdatedEventMode.PantryPassIngredientsCollected);
            }

            return result;
        }
    }
}
