/*
 * Command contract that shows the shuffle rules popup for a chef and returns a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IShowShuffleRulesPopupCommand {
		Task<bool> ExecuteAsync(int chefId, IViewContext viewContext, CancellationToken cancellationToken);
	}
}
