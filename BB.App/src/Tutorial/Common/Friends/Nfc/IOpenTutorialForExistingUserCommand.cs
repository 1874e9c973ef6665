/*
 * Opens the existing-user tutorial for a controller and view context asynchronously.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public interface IOpenTutorialForExistingUserCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
