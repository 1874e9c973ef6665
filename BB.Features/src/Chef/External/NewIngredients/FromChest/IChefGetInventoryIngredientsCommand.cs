/*
 * Command contract that, for a chef id and a set of ingredients to subtract, returns an operation
 * result holding a dictionary with int keys and long values.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.NewIngredients.NotFromChest;
using Core;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
    internal interface IChefGetInventoryIngredientsCommand {
        Task<IOperationResult<Dictionary<int, long>>> ExecuteAsync(int chefId, IEnumerable<ChefPickedIngredientModel> ingredientsToSubstract, CancellationToken token);
    }
}
