/*
 * Asynchronously creates the help-friends popup from a requests view model and view context,
 * returning the popup wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal interface IChefHelpFriendsPopupFactory
    {
        Task<IOperationResult<IChefHelpFriendsPopup>> CreatePopupAsync(
            ChefIngredientRequestsViewModel requestsViewModel,
            IViewContext viewContext,
            CancellationToken token);
    }
}
