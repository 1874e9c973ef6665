/*
 * Sends the ingredients picked from pantry passes for collection and returns a
 * ChefApiCommandResult. Unlike the shuffle commands, it takes no controller.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestCollectPantryPassesIngredientsCommand
	{
		Task<ChefApiCommandResult> ExecuteAsync(IEnumerable<PickedIngredientModel> pickedIngredients, 
			IViewContext viewContext, CancellationToken token);
	}
}
