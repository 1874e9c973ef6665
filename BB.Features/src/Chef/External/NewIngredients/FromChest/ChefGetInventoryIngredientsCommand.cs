/*
 * Fetches the user's ingredient inventory from the server and returns each ingredient's amount
 * minus the amounts in the given picked ingredients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.NewIngredients.Common;
using Core;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefGetInventoryIngredientsCommand : IChefGetInventoryIngredientsCommand
    {
        private readonly IChefApi _chefApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        public ChefGetInventoryIngredientsCommand(IChefApi chefApi, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
        {
            _chefApi = chefApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
        }

        public async Task<IOperationResult<Dictionary<int, long>>> ExecuteAsync(
            int chefId,
            IEnumerable<ChefPickedIngredientModel> ingredientsToSubstract,
            CancellationToken token)
        {
            // The request is started before the subtraction table is built, so the network call
            // runs while the local grouping is computed.
            Task<OperationResult<ChefGetUserIngredientsResponseDto>> task = _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(2231).Build<ChefGetUserIngredientsResponseDto>().ExecuteAsync(() => _chefApi.GetUserIngredientsAsync(chefId), token);

            // Picks with the same ingredient are summed. For example, picks of ingredient 5 with
            // amounts 2 and 3 subtract 5 in total.
            Dictionary<int, long> ingredientAmountsToSubstract = ingredientsToSubstract.GroupBy(m => m.IngredientId)
                .ToDictionary(g => g.Key, g => g.Sum(m => m.Amount));

            OperationResult<ChefGetUserIngredientsResponseDto> response = await task;

            if (response.IsCompleted)
            {
                // Only ingredients in the server inventory appear in the result, so picks for
                // other ingredients are ignored. ToDictionary throws if the inventory repeats an
                // ingredient_id.
                return new OperationResult<Dictionary<int, long>>(response.Result.inventory
                    .ToDictionary(i => i.ingredient_id, i => i.amount - GetAmountToSubctract(i.ingredient_id, ingredientAmountsToSubstract)));
            }

            // A failed or cancelled request yields a result built with no value instead of a
            // partial inventory.
            return new OperationResult<Dictionary<int, long>>();
        }

        /// <summary>
        /// Ingredients with no picked amount subtract zero.
        /// </summary>
        private static long GetAmountToSubctract(int ingredientId, IReadOnlyDictionary<int, long> source) => source.TryGetValue(ingredientId, out long amount) ? amount : 0;
    }
}
