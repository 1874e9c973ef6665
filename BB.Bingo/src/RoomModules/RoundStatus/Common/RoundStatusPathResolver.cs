/*
 * Builds the asset paths for the round status views and their config from the active skin name.
 * Both bundle ids are computed on first use and cached, so the skin name is read once and later
 * changes to it are not picked up.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    internal class RoundStatusPathResolver : IRoundStatusPathResolver
    {
        public RoundStatusPathResolver(IRoundStatusInfoProvider roundStatusInfoProvider)
        {
            _roundStatusInfoProvider = roundStatusInfoProvider;
        }

        /// <summary>
        /// Needs the provider to be active, since SkinName reads InfoModel; with skin "classic"
        /// this gives .../feature_mods/classic and the config bundle
        /// .../feature_mods/classic_external/config.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_roundStatusInfoProvider.SkinName}");
        private string ConfigBundleId =>
            _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_roundStatusInfoProvider.SkinName}_external/{ConfigBundleName}");
        
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
            {
                MainBundleId,
                ConfigBundleId
            };
        }
        
        public string ResolvePreRoundStatusViewPath()
        {
            return MainBundleId + "/round_status_bcs#@.object";
        }
        
        public string ResolveRoundStatusViewPath()
        {
            return MainBundleId + "/round_status#@.object";
        }
        
        public string ResolveConfigPath()
        {
            // For that skin the result is .../classic_external/config/config.json.
            return ConfigBundleId + $"/{ConfigFileName}.json";
        }
        
        // Fields

        private const string ConfigBundleName = "config";
        private const string ConfigFileName = "config";

        private readonly IRoundStatusInfoProvider _roundStatusInfoProvider;

        private string _mainBundleId;
        private string _configBundleId;
    }
}
