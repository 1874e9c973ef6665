using BB.Bingo.Room.Common.AssetsLoader;

namespace BB.Bingo.RoomModules.SecretKey.Common
{
    /// <summary>
    /// The secret key module's bundles; the module's assets loader takes it as its bundles container.
    /// </summary>
    internal interface ISecretKeyPathResolver : IOptionalAssetsBundleIdsProvider
    {
    }
}
