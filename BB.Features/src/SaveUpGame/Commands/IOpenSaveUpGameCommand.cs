/*
 * Declares an async, cancellable command that opens a save-up game of a given type with its data,
 * source and view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.SaveUpGame.Commands
{
    public interface IOpenSaveUpGameCommand
    {
        Task ExecuteAsync(ControllerBase controller, SaveUpGameType type, SaveUpData data, SaveUpGameSource source, IViewContext viewContext, CancellationToken token);
    }
}
