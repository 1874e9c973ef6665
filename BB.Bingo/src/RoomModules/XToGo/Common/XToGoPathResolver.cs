/*
 * Builds asset bundle ids and file paths for the X-to-go feature from the provider's skin name;
 * both ids are cached on first use, so a later skin change is not reflected. For skin name abc,
 * the config path is dynamic/features/bingo_modules/feature_mods/abc_external/config/config.json.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.XToGo.Common
{
    internal class XToGoPathResolver : IXToGoPathResolver
    {
        private readonly IXToGoInfoProvider _ixToGoInfoProvider;
        private string _mainBundleId;
        private string _configBundleId;

        public XToGoPathResolver(IXToGoInfoProvider ixToGoInfoProvider)
        {
            _ixToGoInfoProvider = ixToGoInfoProvider;
        }

        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_ixToGoInfoProvider.SkinName}");

        private string ConfigBundleId => _configBundleId
            ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_ixToGoInfoProvider.SkinName}_external/config");

        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            // Main bundle first, then the config bundle, which holds config.json.
            return new[] { MainBundleId, ConfigBundleId };
        }

        public string ResolveConfigPath()
        {
            return ConfigBundleId + "/config.json";
        }

        public string ResolveXToGoViewPath()
        {
            return MainBundleId + "/x_to_go.object";
        }

        public string ResolveXToGoPreviewCardViewPath()
        {
            return MainBundleId + "/x_to_go_preview_cards.object";
        }
    }
}
