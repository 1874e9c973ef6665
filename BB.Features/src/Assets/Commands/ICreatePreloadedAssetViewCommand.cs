/*
 * Creates a content view for an asset model synchronously and returns it inside an
 * OperationResult.
 */
using BB.Assets;
using BB.Features.Assets.Models;
using Core;

namespace BB.Features.Assets.Commands
{
    public interface ICreatePreloadedAssetViewCommand
    {
        OperationResult<IContentView> Execute(AssetModel assetModel);
    }
}
