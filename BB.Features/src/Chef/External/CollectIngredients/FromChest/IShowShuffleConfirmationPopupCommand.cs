/*
 * Shows a shuffle confirmation for a chef and its shuffles model and returns a bare bool, without
 * an operation result wrapper.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IShowShuffleConfirmationPopupCommand
    {
        Task<bool> ExecuteAsync(
            int chefId,
            ChefIngredientShufflesModel shufflesModel,
            IViewContext viewContext,
            CancellationToken cancellationToken);
    }
}
