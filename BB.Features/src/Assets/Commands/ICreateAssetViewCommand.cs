/*
 * Creates a content view from an asset model asynchronously, with cancellation, and returns it
 * inside an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Models;
using Core;

namespace BB.Features.Assets.Commands
{
    public interface ICreateAssetViewCommand
    {
        Task<OperationResult<IContentView>> ExecuteAsync(AssetModel assetModel,CancellationToken token);
    }
}
