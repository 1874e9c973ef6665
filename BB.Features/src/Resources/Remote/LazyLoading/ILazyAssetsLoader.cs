/*
 * Loads one bundle by id asynchronously, ending in a ProcessState.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.LazyLoading
{
    public interface ILazyAssetsLoader
    {
        Task<ProcessState> LoadAsync(string bundleId, CancellationToken cancellationToken);
    }
}
