using BB.Features.Resources.Remote.Assets;

namespace BB.Features.City.LoadAssets
{
    /// <summary>
    /// Loads the bundles of one city.
    /// </summary>
    public interface ICityAssetsLoader : IAssetsLoader
    {
    }
}
