/*
 * Contract for requesting a shuffle of an ingredient collected from a chest.
 */
#nullable enable

using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefIngredientShuffleCommand
	{
		/// <summary>
		/// Takes the chef id, ingredient id, chest uuid and long amount plus a view context, and
		/// wraps the shuffle result model in an IOperationResult.
		/// </summary>
		Task<IOperationResult<ChefIngredientShuffleResultModel>> ExecuteAsync(ControllerBase controller,
			int chefId,
			int ingredientId,
			string chestUuid,
			long ingredientAmount,
			IViewContext viewContext,
			CancellationToken token);
	}
}
