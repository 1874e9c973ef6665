/*
 * Command contract that shows a shuffle confirmation popup for a chef and a shuffles model and
 * returns a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IShowShuffleConfirmationPopupCommand {
		Task<bool> ExecuteAsync(int chefId, ChefIngredientShufflesModel shufflesModel, IViewContext viewContext, CancellationToken cancellationToken);
	}
}
