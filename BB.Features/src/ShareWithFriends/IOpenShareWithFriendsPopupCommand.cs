/*
 * Opens the share-with-friends popup for a requested item under a controller; the view context is
 * optional and defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.ShareWithFriends
{
    public interface IOpenShareWithFriendsPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, RequestedItem item, IViewContext viewContext = null);
    }
}
