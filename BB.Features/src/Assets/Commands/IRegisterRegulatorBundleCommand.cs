/*
 * Registers the bundle described by a regulator asset model.
 */
using BB.Features.Assets.Models;

namespace BB.Features.Assets.Commands
{
    public interface IRegisterRegulatorBundleCommand
    {
        void Execute(RegulatorAssetModel assetModel);
    }
}
