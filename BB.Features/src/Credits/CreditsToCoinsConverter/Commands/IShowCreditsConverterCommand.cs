/*
 * Shows the credits converter from a controller. The view context is optional and defaults to
 * null.
 */
using BB.Controllers;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Credits.CreditsToCoinsConverter.Commands
{
    public interface IShowCreditsConverterCommand
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
    }
}
