/*
 * Declares asynchronous payment initialization for a controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Payments.Commands
{
    public interface IInitializePaymentsCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
