/*
 * Declares one awaitable ExecuteAsync that takes a ControllerBase and a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
    public interface IOpenOptionsCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
