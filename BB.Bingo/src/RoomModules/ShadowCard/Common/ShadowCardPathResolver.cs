/*
 * Places the ShadowCard feature's single bundle under the info provider's skin name, and its
 * config.json inside that bundle.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal class ShadowCardPathResolver : IShadowCardPathResolver
    {
        private readonly IShadowCardInfoProvider _infoProvider;

        public ShadowCardPathResolver(IShadowCardInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        private string MainBundleId => $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}";

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] { MainBundleId };

        /// <summary>
        /// For example, skin name "s" gives
        /// "dynamic/features/bingo_modules/feature_mods/s/config.json".
        /// </summary>
        public string ResolveConfigPath() => $"{MainBundleId}/config.json";
    }
}
