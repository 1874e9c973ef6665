/*
 * Shows the help-friends popup for a parent controller in a view context; it takes no cancellation
 * token.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    public interface IShowChefHelpFriendsPopupCommand
    {
        Task ExecuteAsync(
            ControllerBase controller,
            IViewContext viewContext);
    }
}
