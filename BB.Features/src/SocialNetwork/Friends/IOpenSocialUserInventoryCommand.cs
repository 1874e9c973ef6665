/*
 * Asynchronously opens a social user's inventory, found by user id, under a controller and a view
 * context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.SocialNetwork.Friends
{
    public interface IOpenSocialUserInventoryCommand
    {
        Task ExecuteAsync(ControllerBase controller, string userId, IViewContext viewContext);
    }
}
