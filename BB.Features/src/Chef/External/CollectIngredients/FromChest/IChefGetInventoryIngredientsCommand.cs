/*
 * Asynchronously gets a chef's inventory as a dictionary keyed by int with long values, given the
 * picked ingredients to subtract; the dictionary comes back wrapped in an operation result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.Common;
using Core;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefGetInventoryIngredientsCommand
    {
        Task<IOperationResult<Dictionary<int, long>>> ExecuteAsync(
            ControllerBase controller,
            int chefId,
            IEnumerable<ChefPickedIngredientModel> ingredientsToSubtract,
            CancellationToken token);
    }
}
