/*
 * Opens the friends center tutorial for a controller within a view context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Tutorial.Common.Friends.Bsn
{
    interface IOpenTutorialFriendsCenterCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
