/*
 * Backs the help-friends popup: it loads the requests view model, accepts a request given its row
 * view model, and declines one given only its request id. Every call is async, takes a token and
 * returns an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using Core;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal interface IChefHelpFriendsService
    {
        Task<IOperationResult<ChefIngredientRequestsViewModel>> GetHelpFriendsPopupDataAsync(IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// Accepting yields a bool inside its result, while declining reports only success or
        /// failure.
        /// </summary>
        Task<IOperationResult<bool>> AcceptHelpFriendRequestAsync(ChefHelpFriendsTableItemViewModel request, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult> DeclineHelpFriendRequestAsync(string requestId, IViewContext viewContext, CancellationToken token);
    }
}
