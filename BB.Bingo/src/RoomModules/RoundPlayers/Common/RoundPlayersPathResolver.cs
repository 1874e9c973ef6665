/*
 * Builds asset paths for the round-players module from the current skin name. A main bundle id and
 * a config bundle id are formatted on first use and cached. Every other path is a fixed file name
 * under one of them. Because the skin name is read once, the info provider must already be active
 * when the first path is requested.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundPlayers.Common
{
    internal class RoundPlayersPathResolver : IRoundPlayersPathResolver
    {
        private const string ExternalPath = "external";

        private const string MainPath = "feature_mods";

        private const string ConfigPath = "config";

        private readonly IRoundPlayersInfoProvider _roundPlayersInfoProvider;

        private string _mainBundleId;

        private string _configBundleId;

        public RoundPlayersPathResolver(IRoundPlayersInfoProvider roundPlayersInfoProvider)
        {
            _roundPlayersInfoProvider = roundPlayersInfoProvider;
        }

        /// <summary>
        /// For skin "classic" this gives "dynamic/features/bingo_modules/feature_mods/classic"; the
        /// value is cached, so a later skin change is not picked up.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ??
            (_mainBundleId = string.Format("dynamic/features/bingo_modules/" + MainPath + "/{0}",
                _roundPlayersInfoProvider.SkinName)
            );

        /// <summary>
        /// For skin "classic" this gives
        /// "dynamic/features/bingo_modules/feature_mods/classic_external/config", and it is also
        /// cached after first use.
        /// </summary>
        private string ConfigBundleId =>
            _configBundleId ?? (_configBundleId =
                string.Format(
                    "dynamic/features/bingo_modules/" + MainPath + "/{0}_" + ExternalPath + "/{1}",
                    _roundPlayersInfoProvider.SkinName, ConfigPath));

        /// <summary>
        /// Both bundles are reported as optional, so any lookup on them formats and caches both
        /// ids.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] {MainBundleId, ConfigBundleId};

        public string ResolvePlayersBoardPath() => $"{MainBundleId}/players_board#@.object";

        public string ResolvePlayersTablePath() => $"{MainBundleId}/players_table#@.object";

        public string ResolvePlayerPath() => $"{MainBundleId}/players_table_item#.object";

        public string ResolveBoardItemPath() => $"{MainBundleId}/players_board_item#.object";

        public string ResolveBadgePath() => $"{MainBundleId}/frame_achievement_badge.object";

        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";
    }
}
