/*
 * Preloads a checkpoint's resources within a view context, defaulting to PreloadMode.TryOnce with
 * no overlay, and returns a bool.
 */
using BB.Controllers;
using PackageAttributes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Loader
{
    public interface IPreloadResourcesCommand
    {
        Task<bool> ExecuteAsync(Checkpoints checkpoint, IViewContext viewContext, CancellationToken cancellationToken, PreloadMode mode = PreloadMode.TryOnce, bool withOverlay = default);
    }
}
