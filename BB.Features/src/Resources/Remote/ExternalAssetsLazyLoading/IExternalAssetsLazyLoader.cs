/*
 * Loads external assets asynchronously and returns a bool, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.ExternalAssetsLazyLoading
{
    public interface IExternalAssetsLazyLoader
    {
        Task<bool> LoadAsync(CancellationToken cancellationToken);
    }
}
