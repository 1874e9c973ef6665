/*
 * Opens the chef popup from a link action and returns it in an operation result. Also navigates
 * between pages, goes back, or closes the popup.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.LinkAction;
using Core;

namespace BB.Features.Chef.Popup.Infrastructure.Navigation
{
    internal interface IChefNavigationService
    {
        Task<IOperationResult<IChefPopup>> OpenChefAsync(ControllerBase parentController, ChefLinkAction linkAction);

        void NavigateToPage(ChefPage page);

        void NavigateBack();
        void CloseChef();
    }
}
