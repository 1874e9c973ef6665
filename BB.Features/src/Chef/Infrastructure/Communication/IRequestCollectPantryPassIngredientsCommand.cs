/*
 * Command contract that sends picked ingredients for a pantry pass id, with a view context and
 * cancellation token, and returns a ChefApiCommandResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication {
    internal interface IRequestCollectPantryPassIngredientsCommand {
        Task<ChefApiCommandResult> ExecuteAsync(string pantryPassId, IEnumerable<PickedIngredientModel> pickedIngredients, IViewContext viewContext, CancellationToken token);
    }
}
