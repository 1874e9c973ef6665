/*
 * Builds asset paths for the scratch-card theme so the bingo room can load mod visuals, sounds and
 * pre-round widgets. Every path sits under dynamic/features/scratch_cards/themes/{ThemeId}, with
 * mod assets in the bingo_mod folder and pre-round widgets in pre_round_elements. The theme comes
 * from the info provider's InfoModel. The mod resolvers answer only while the info provider is
 * active, and they map each of the four scratch-card modifiers to a card-type number inside the
 * file name. The widget path getters do not check IsActive and need InfoModel to be set.
 */
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    internal class ScratchCardsPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver,
        IModSummaryPathResolver, IScratchCardsPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private const string BasePath = "dynamic/features/scratch_cards/themes";
        private const string PreRoundElements = "pre_round_elements";
        private const string MainFolder = "bingo_mod";
        private const string IdleItemPathPattern = "item_idle_{0}.object";
        private const string PickItemPathPattern = "item_pick_{0}.object";
        private const string SoundsItemPathPattern = "sounds_{0}.object";
        private const string SummaryItemPath = "item_summary.object";
        private const string BuyCardsIndicatorPath = "buy_cards_gems_indicator.object";
        private const string BuyCardsIndicatorHolderPath = "buy_cards_gems_pa_over#.object";
        private const string StartMiniGameBadgeViewPath = "minigame_btn#.object";
        private const string StartMiniGameBadgeContainerViewPath = "minigame_btn_over#.object";
        private const string PreRoundTopWidgetPath = "progress_bar#.object";
        /// <summary>
        /// Numbers substituted into the {0} of the idle, pick and sounds patterns, one per
        /// scratch-card modifier.
        /// </summary>
        private const int CardTypeNormal = 0;
        private const int CardTypeBig = 1;
        private const int CardTypeSuper = 2;
        private const int CardTypeMega = 3;

        private readonly IScratchCardsInfoProvider _infoProvider;
        private string _preRoundBundleId;
        private string _mainBundleId;

        public ScratchCardsPathResolver(IScratchCardsInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Built on first read and cached, so the theme in InfoModel at that moment is used for the
        /// rest of this object's life; reading it while InfoModel is null throws a
        /// NullReferenceException.
        /// </summary>
        private string PreRoundBundleId =>
            _preRoundBundleId ?? (_preRoundBundleId =
                $"{BasePath}/{_infoProvider.InfoModel.ThemeId}/{PreRoundElements}");

        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId =
                $"{BasePath}/{_infoProvider.InfoModel.ThemeId}/{MainFolder}");

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            if (_infoProvider.IsActive)
            {
                return TryGetFormattedPath(IdleItemPathPattern, mod, out path);
            }

            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            if (_infoProvider.IsActive)
            {
                return TryGetFormattedPath(PickItemPathPattern, mod, out path);
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Sound scenes are returned as a single-element array, since each modifier maps to exactly
        /// one sounds file.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (_infoProvider.IsActive &&
                TryGetFormattedPath(SoundsItemPathPattern, mod, out string path))
            {
                paths = new[] { path };
                return true;
            }

            paths = null;
            return false;
        }

        /// <summary>
        /// Unlike the other resolvers, the summary uses one shared file for all four card types,
        /// e.g. dynamic/features/scratch_cards/themes/{ThemeId}/bingo_mod/item_summary.object.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            if (mod.In(
                    BingoModifiers.ScratchCardsNormal,
                    BingoModifiers.ScratchCardsBig,
                    BingoModifiers.ScratchCardsSuper,
                    BingoModifiers.ScratchCardsMega) &&
                _infoProvider.IsActive)
            {
                path = GetFeatureModFullPath(SummaryItemPath);
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Yields nothing when inactive, so no theme bundles are requested; the main bundle is
        /// listed before the pre-round one. Being an iterator, the IsActive check runs when the
        /// sequence is enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_infoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
            }
        }

        /// <summary>
        /// These getters skip the IsActive check, so callers should use them only once the feature
        /// has been collected.
        /// </summary>
        public string GetBuyCardsIndicatorPath() => $"{PreRoundBundleId}/{BuyCardsIndicatorPath}";
        public string GetBuyCardsIndicatorHolderPath() => $"{PreRoundBundleId}/{BuyCardsIndicatorHolderPath}";
        public string GetStartMiniGameBadgeViewPath() => $"{PreRoundBundleId}/{StartMiniGameBadgeViewPath}";
        public string GetStartMiniGameBadgeContainerViewPath() => $"{PreRoundBundleId}/{StartMiniGameBadgeContainerViewPath}";

        public string GetPreRoundTopWidgetPath() => $"{PreRoundBundleId}/{PreRoundTopWidgetPath}";

        /// <summary>
        /// Maps a modifier to its card number and formats that number into the pattern; e.g.
        /// ScratchCardsBig with the idle pattern gives {MainBundleId}/item_idle_1.object. Any other
        /// modifier returns false with a null path.
        /// </summary>
        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            switch (mod)
            {
                case BingoModifiers.ScratchCardsNormal:
                    path = GetFeatureModFullPath(string.Format(objectPattern, CardTypeNormal));
                    return true;
                case BingoModifiers.ScratchCardsBig:
                    path = GetFeatureModFullPath(string.Format(objectPattern, CardTypeBig));
                    return true;
                case BingoModifiers.ScratchCardsSuper:
                    path = GetFeatureModFullPath(string.Format(objectPattern, CardTypeSuper));
                    return true;
                case BingoModifiers.ScratchCardsMega:
                    path = GetFeatureModFullPath(string.Format(objectPattern, CardTypeMega));
                    return true;
                default:
                    path = null;
                    return false;
            }
        }

        private string GetFeatureModFullPath(string modPath) => $"{MainBundleId}/{modPath}";
    }
}
