/*
 * Builds asset paths for the hidden objects feature from the active skin name. Modifier-based
 * paths go through TryGetFormattedPath. It fails while the feature is inactive or for modifiers
 * outside the four hidden objects ones, and otherwise puts the modifier's position into the
 * bundle's object name. The two bundle ids are built on first use and reused, and the fixed
 * pre-round paths ignore the active flag.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal class HiddenObjectsPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver,
        IModSummaryPathResolver, IHiddenObjectsPathResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// Array order sets the number in each path: Normal 0, Big 1, Super 2, Mega 3. Reordering
        /// therefore changes which asset every modifier loads.
        /// </summary>
        private static readonly BingoModifiers[] HiddenObjectsModifiers =
        {
            BingoModifiers.HiddenObjectsNormal, BingoModifiers.HiddenObjectsBig, BingoModifiers.HiddenObjectsSuper,
            BingoModifiers.HiddenObjectsMega
        };

        private readonly IHiddenObjectsInfoProvider _infoProvider;
        private string _preRoundBundleId;
        private string _mainBundleId;

        public HiddenObjectsPathResolver(IHiddenObjectsInfoProvider infoProvider)
        {
            this._infoProvider = infoProvider;
        }

        /// <summary>
        /// Cached on first read, so a later skin name change does not alter the id.
        /// </summary>
        private string PreRoundBundleId => _preRoundBundleId ??= $"dynamic/features/hidden_objects/themes/{this._infoProvider.SkinName}/pre_round_elements";
        private string MainBundleId => _mainBundleId ??= $"dynamic/features/hidden_objects/themes/{this._infoProvider.SkinName}/bingo_mod";

        #region IModIdlePathResolver

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_idle_{0}.object", mod, out path);

        #endregion

        #region IModPickPathResolver

        public bool TryResolveModPickPath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_pick_{0}.object", mod, out path);

        #endregion

        #region IModSoundPathResolver

        /// <summary>
        /// Wraps the single formatted sounds path in a one-element array. When no path applies,
        /// paths stays null and false is returned.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            if (TryGetFormattedPath("sounds_{0}.object", mod, out var path))
            {
                paths = new [] {path};
            }

            return paths != null;
        }

        #endregion

        #region IModSummaryPathResolver

        /// <summary>
        /// The pattern has no placeholder, so every hidden objects modifier maps to the same
        /// summary object. The modifier must still be one of the four.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path) =>
            TryGetFormattedPath("item_summary.object", mod, out path);

        #endregion

        #region IHiddenObjectsPathResolver

        public string GetBuyCardsIndicatorPath() => $"{PreRoundBundleId}/buy_cards_hidden_indicator.object";

        public string GetBuyCardsIndicatorHolderPath() => $"{PreRoundBundleId}/buy_cards_hidden_pa_over#.object";

        public string GetStartMiniGameBadgeViewPath() => $"{PreRoundBundleId}/minigame_btn#.object";

        public string GetStartMiniGameBadgeContainerViewPath() => $"{PreRoundBundleId}/minigame_btn_over#.object";

        public string GetPreRoundTopWidgetPath() => $"{PreRoundBundleId}/progress_bar#.object";

        #endregion

        #region Implementation of IOptionalAssetsBundleIdsProvider

        /// <summary>
        /// Because this is an iterator, IsActive is checked when the sequence is enumerated, not
        /// when the method is called. When the feature is inactive, the sequence is empty.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_infoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
            }
        }

        #endregion

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_infoProvider.IsActive)
            {
                path = null;
                return false;
            }

            var index = HiddenObjectsModifiers.IndexOf(mod);

            if (index >= 0)
            {
                // For example, skin "forest" with HiddenObjectsSuper and the idle pattern gives
                // dynamic/features/hidden_objects/themes/forest/bingo_mod/item_idle_2.object.
                path = $"{MainBundleId}/{string.Format(objectPattern, index)}";
                return true;
            }

            path = null;
            return false;
        }
    }
}
