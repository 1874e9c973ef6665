/*
 * Updates remote resources asynchronously, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceUpdater
    {
        Task UpdateResourcesAsync(CancellationToken cancellationToken);
    }
}
