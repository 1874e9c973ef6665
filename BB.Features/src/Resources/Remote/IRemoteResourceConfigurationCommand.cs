/*
 * Runs remote resource configuration asynchronously within a view context, taking a cancellation
 * token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
