/*
 * Runs default resource extraction asynchronously, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.Default
{
    public interface IExtractDefaultResourcesCommand
    {
        Task ExecuteAsync(CancellationToken cancellationToken);
    }
}
