using BB.Features.Resources.Remote.Assets;

namespace BB.App.Map.Assets
{
    /// <summary>
    /// Loads the map's bundles.
    /// </summary>
    public interface IMapAssetsLoader : IAssetsLoader
    {
    }
}
