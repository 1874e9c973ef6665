/*
 * Declares cancellable async creation of an ambient animation view from an asset path, wrapped in
 * an OperationResult.
 */
using System.Threading.Tasks;
using System.Threading;
using Core;

namespace BB.App.Facelift.World.Ambient.Views
{
    public interface IAmbientAnimationsViewFactory
    {
        Task<OperationResult<IAmbientAnimationView>> CreateAsync(
            string              assetPath,
            CancellationToken   token);
    }
}
