/*
 * Builds bundle ids and asset paths from the skin name reported by the collectibles info provider.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
    internal class CollectiblesPathResolver : ICollectiblesPathResolver
    {
        private readonly ICollectiblesInfoProvider _collectiblesInfoProvider;    
        private string _mainBundleId;
        private string _configBundleId;

        public CollectiblesPathResolver(ICollectiblesInfoProvider collectiblesInfoProvider)
        {
            _collectiblesInfoProvider = collectiblesInfoProvider;
        }

        /// <summary>
        /// Both ids are computed on first use and then cached, so a later change of skin name is
        /// not picked up. For skin "x", the main id ends in "feature_mods/x" and the config id ends
        /// in "feature_mods/x_external/config".
        /// </summary>
        private string MainBundleId => _mainBundleId ??= $"dynamic/features/bingo_modules/feature_mods/{_collectiblesInfoProvider.SkinName}";

        private string ConfigBundleId => _configBundleId ??= $"dynamic/features/bingo_modules/feature_mods/{_collectiblesInfoProvider.SkinName}_external/config";
        
        /// <summary>
        /// Returns the main bundle id followed by the config bundle id.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
            {
                MainBundleId,
                ConfigBundleId
            };
        }

        public string ResolveCollectiblesTablePath()
        {
            return MainBundleId + "/collectibles_table.object";
        }

        public string ResolveConfigPath()
        {
            return ConfigBundleId + "/config.json";
        }
    }
}
