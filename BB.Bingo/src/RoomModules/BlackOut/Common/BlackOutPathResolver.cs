/*
 * Builds the blackout view asset paths from the info provider's skin name, with one bundle folder
 * per skin.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common
{
    using Room.Common.AssetsLoader;
    using System.Collections.Generic;

    internal class BlackOutPathResolver : IBlackOutPathResolver
    {
        private readonly IBlackOutInfoProvider _blackOutInfoProvider;
        private string _bundleId;

        public BlackOutPathResolver(IBlackOutInfoProvider blackOutInfoProvider)
        {
            _blackOutInfoProvider = blackOutInfoProvider;
        }
        
        /// <summary>
        /// Computed on first use and then cached, so Collect must have set the skin before any path
        /// is asked for, and later skin changes are not picked up. For example, skin "x" gives
        /// dynamic/features/bingo_modules/feature_mods/x.
        /// </summary>
        private string BlackOutBundleId => _bundleId ??= $"dynamic/features/bingo_modules/feature_mods/{_blackOutInfoProvider.SkinName}";

        public string TryResolveFrontViewPath() => BlackOutBundleId + "/curtain_over.object";
        
        public string TryResolveBackViewPath() => BlackOutBundleId + "/curtain_under.object";
        
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return BlackOutBundleId;
        }
    }
}
