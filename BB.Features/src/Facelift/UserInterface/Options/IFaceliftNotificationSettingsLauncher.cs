/*
 * Declares one cancellable asynchronous OpenAsync call that takes the controller it is opened
 * from.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Facelift.UserInterface.Options
{
    public interface IFaceliftNotificationSettingsLauncher
    {
        Task OpenAsync(ControllerBase controller, CancellationToken token);
    }
}
