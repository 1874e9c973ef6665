/*
 * Returns the resource path string for an asset model.
 */
using BB.Features.Assets.Models;

namespace BB.Features.Assets.Commands
{
    public interface IResolveResourcePathAndRegisterIfNeededCommand
    {
        string Execute(AssetModel assetModel);
    }
}
