/*
 * Builds asset paths for the module from the current skin name. The main, popups and config bundle
 * ids are each computed on first use and cached, so the skin name is read only once and later skin
 * changes are not reflected. The info provider must already hold an info model when the first path
 * is requested. The module registration shares one instance per Bingo scope.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.YouCanWin.Common
{
    internal class YouCanWinPathResolver : IYouCanWinPathResolver
    {
        private readonly IYouCanWinInfoProvider _youCanWinInfoProvider;

        private string _mainBundleId;
        private string _configBundleId;
        private string _popupsBundleId;

        /// <summary>
        /// For skin name abc, the main id is dynamic/features/bingo_modules/feature_mods/abc and
        /// the popups id is dynamic/features/bingo_modules/feature_mods/abc_external/popups.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_youCanWinInfoProvider.SkinName}");
        private string PopupsBundleId => _popupsBundleId ?? (_popupsBundleId = $"dynamic/features/bingo_modules/feature_mods/{_youCanWinInfoProvider.SkinName}_external/{"popups"}");
        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_youCanWinInfoProvider.SkinName}_external/{"config"}");

        public YouCanWinPathResolver(IYouCanWinInfoProvider youCanWinInfoProvider)
        {
            _youCanWinInfoProvider = youCanWinInfoProvider;
        }

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[]
                                                                     {
                                                                         MainBundleId,
                                                                         PopupsBundleId,
                                                                         ConfigBundleId
                                                                     };

        public string ResolveYouCanWinViewPath() => $"{MainBundleId}/you_can_win#@.object";

        public string ResolveBadgePath() => $"{MainBundleId}/frame_achievement_badge.object";

        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

        /// <summary>
        /// For 2 lines and the current player, this gives the popups bundle id followed by
        /// /celebration_2_line_popup_current.object. Other players get another in place of current,
        /// while the sound ids use other.
        /// </summary>
        public string ResolveCelebrationPopupPath(int bingoLines, bool isCurrentPlayer)
        {
            string currentPlayerAlias = isCurrentPlayer ? "current" : "another";

            return $"{PopupsBundleId}/celebration_{bingoLines}_line_popup_{currentPlayerAlias}.object";
        }

        /// <summary>
        /// The order is main bundle, then popups bundle; the sound player creates one player per
        /// entry in this order.
        /// </summary>
        public string[] ResolveSoundsPaths() => new[] { $"{MainBundleId}/sounds.object", $"{PopupsBundleId}/sounds.object" };
    }
}
