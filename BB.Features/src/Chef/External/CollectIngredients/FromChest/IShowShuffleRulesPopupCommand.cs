/*
 * Shows the shuffle rules popup for a chef in a view context and returns a bool result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IShowShuffleRulesPopupCommand
    {
        Task<bool> ExecuteAsync(
            int chefId,
            IViewContext viewContext,
            CancellationToken cancellationToken);
    }
}
