/*
 * Awaitable, cancellable command that preloads an application update within a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.ApplicationUpdate.Commands
{
    public interface IPreloadApplicationUpdateCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
