using BB.Features.Resources.Remote.Assets;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    /// <summary>
    /// Loads the dice meta challenge's additional bundles.
    /// </summary>
    internal interface IDiceMetaAssetLoader : IAssetsLoader
    {
    }
}
