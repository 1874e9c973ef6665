/*
 * Builds an ambient animation's bundle path by putting a fixed folder prefix in front of the asset
 * name.
 */
namespace BB.App.Facelift.World.Ambient.Common
{
    public class AmbientAnimationPathProvider : IAmbientAnimationPathProvider
    {
        private const string BundlePrefix = "BB/world/islands/ambient/";

        public string GetAnimationPath(string asset)
        {
            return BundlePrefix + asset;
        }
    }
}
