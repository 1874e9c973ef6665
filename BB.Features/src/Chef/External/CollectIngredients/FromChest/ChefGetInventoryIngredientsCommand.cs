/*
 * Fetches the player's chef ingredient inventory from the server and lowers each amount by the
 * ingredients already picked. The request starts first, and the picked amounts are grouped while
 * it runs. Once it completes, each inventory entry is turned into an id-to-amount pair. A failed
 * response yields a result that is not completed.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Controllers;
    using BB.Execution;
    using BB.Features.Chef.External.CollectIngredients.Common;
    using BB.Features.Chef.Infrastructure.Communication;
    using BB.Features.Chef.Infrastructure.Communication.Dto;
    using BB.Features.ErrorHandling;

    using Core;

    internal class ChefGetInventoryIngredientsCommand : IChefGetInventoryIngredientsCommand
    {
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefBaseResponseHandler _responseHandler;

        public ChefGetInventoryIngredientsCommand(IChefApi chefApi, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, IChefBaseResponseHandler responseHandler)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _responseHandler = responseHandler;
        }

        public async Task<IOperationResult<Dictionary<int, long>>> ExecuteAsync(ControllerBase controller, int chefId, IEnumerable<ChefPickedIngredientModel> ingredientsToSubtract, CancellationToken token)
        {
            IExecutionStrategy<ChefGetUserIngredientsResponseDto> executionStrategy = _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(2231)
                .Build<ChefGetUserIngredientsResponseDto>();

            // The request starts here, before the picked ingredients are grouped, so the grouping
            // overlaps with the network wait.
            Task<OperationResult<ChefGetUserIngredientsResponseDto>> responseTask = _responseHandler.HandleResponseAsync(
                controller,
                executionStrategy.ExecuteAsync(() => _chefApi.GetUserIngredientsAsync(chefId), token));

            // Sums the picks per ingredient id. For example, picks of id 5 with amount 2 and id 5
            // with amount 3 become {5: 5}.
            Dictionary<int, long> ingredientAmountsToSubstract = ingredientsToSubtract.GroupBy(m => m.IngredientId)
                .ToDictionary(
                    g => g.Key,
                    g => g.Sum(m => m.Amount));

            OperationResult<ChefGetUserIngredientsResponseDto> responseResult = await responseTask;

            if (responseResult.IsCompleted)
            {
                // Only ingredients present in the inventory appear in the result. An inventory
                // amount of 10 for id 5 with the {5: 5} example gives 5, and ids never picked keep
                // their full amount. Duplicate ingredient_id entries in the inventory would make
                // ToDictionary throw.
                var result = responseResult.Result.inventory.ToDictionary(
                    i => i.ingredient_id,
                    i => i.amount - GetAmountToSubctract(i.ingredient_id, ingredientAmountsToSubstract));
                return new OperationResult<Dictionary<int, long>>(result);
            }

            return new OperationResult<Dictionary<int, long>>();
        }

        /// <summary>
        /// Returns 0 for ingredients that were not picked, so they are left unchanged.
        /// </summary>
        private static long GetAmountToSubctract(int ingredientId, IReadOnlyDictionary<int, long> source)
        {
            return source.TryGetValue(ingredientId, out long result)
                ? result
                : 0;
        }
    }
}
