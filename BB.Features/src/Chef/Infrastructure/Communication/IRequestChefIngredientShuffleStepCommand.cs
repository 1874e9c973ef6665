/*
 * Requests one numbered step of a chest ingredient shuffle, returning the same shuffle result
 * model as the whole shuffle command but taking no ingredient or view context.
 */
#nullable enable

using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefIngredientShuffleStepCommand
	{
		Task<IOperationResult<ChefIngredientShuffleResultModel>> ExecuteAsync(ControllerBase controller,
		     int chefId,
		     string chestUuid,
		     int stepNumber,
		     CancellationToken token);
	}
}
