/*
 * Preloads resources for a checkpoint or for a view named by Type or by path; each asynchronous
 * call returns a bool and has an optional cancellation token.
 */
using PackageAttributes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Loader
{
    public interface IPreloadResources
    {
        Task<bool> PreloadResourcesForCheckpointAsync(Checkpoints checkpoint, CancellationToken cancellationToken = default);
        Task<bool> PreloadResourcesForViewAsync(Type type, CancellationToken cancellationToken = default);
        Task<bool> PreloadResourcesForViewAsync(string path, CancellationToken cancellationToken = default);
    }
}
