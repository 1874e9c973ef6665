/*
 * Opens the new friends center tutorial for a controller and view context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public interface IOpenNewFriendsCenterTutorialCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
