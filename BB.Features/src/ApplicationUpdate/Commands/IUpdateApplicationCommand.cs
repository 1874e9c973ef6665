/*
 * Awaitable, cancellable command that performs an application update within a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.ApplicationUpdate.Commands
{
    public interface IUpdateApplicationCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
