/*
 * Preloads an asset model's view resource asynchronously, with cancellation, and returns a bool
 * inside an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Assets.Models;
using Core;

namespace BB.Features.Assets.Commands
{
    public interface IPreloadAssetViewResourceCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(AssetModel assetModel, CancellationToken token);
    }
}
