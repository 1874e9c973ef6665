/*
 * Builds asset paths for the coloring feature inside two bundles named after the active skin: a
 * main bundle and a pre-round bundle. Per-modifier paths use the modifier's position in
 * ColoringModifiers as the number in the file name. For example, ColoringBig sits at index 1, so
 * its idle path ends in "item_idle_1.object". The Try methods and the optional bundle list return
 * nothing while coloring is inactive.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.Coloring.Common
{
    internal class ColoringPathResolver : IColoringPathResolver, IModIdlePathResolver, IModPickPathResolver,
        IModSoundPathResolver, IModSummaryPathResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// The order here is significant, because each modifier's index becomes the number in its
        /// asset file names.
        /// </summary>
        private static readonly BingoModifiers[] ColoringModifiers = {
            BingoModifiers.ColoringNormal,
            BingoModifiers.ColoringBig,
            BingoModifiers.ColoringSuper,
            BingoModifiers.ColoringMega
        };
        
        private readonly IColoringInfoProvider _coloringInfoProvider;

        private string _mainBundleId;
        private string _preRoundBundleId;

        public ColoringPathResolver(IColoringInfoProvider coloringInfoProvider)
        {
            _coloringInfoProvider = coloringInfoProvider;
        }
        
        /// <summary>
        /// Both ids are cached on first read, so a later skin change does not alter them. The first
        /// read must happen while InfoModel is set, because SkinName dereferences it.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/coloring/themes/{_coloringInfoProvider.SkinName}/bingo_mod");
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/coloring/themes/{_coloringInfoProvider.SkinName}/pre_round_elements");

        /// <summary>
        /// The pre-round and main-bundle paths below do no activity check; they assume coloring is
        /// already active.
        /// </summary>
        public string ResolveBuyCardsIndicatorPath()
        {
            return PreRoundBundleId + "/buy_cards_coloring_indicator.object";
        }

        public string ResolveBuyCardsIndicatorHolderPath()
        {
            return PreRoundBundleId + "/buy_cards_coloring_pa_over#.object";
        }

        public string ResolveStartMiniGameBadgeViewPath()
        {
            return PreRoundBundleId + "/minigame_btn#.object";
        }

        public string ResolveStartMiniGameBadgeContainerViewPath()
        {
            return PreRoundBundleId + "/minigame_btn_over#.object";
        }

        public string ResolveItemViewPath()
        {
            return MainBundleId + "/item.object";
        }

        public string ResolveConfigPath()
        {
            return MainBundleId + "/config.json";
        }

        /// <summary>
        /// As an iterator this runs lazily, so IsActive is checked when the caller enumerates, not
        /// when the method is called.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_coloringInfoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return PreRoundBundleId;
            }
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_idle_{0}.object", mod, out path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_pick_{0}.object", mod, out path);
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            // This pattern has no placeholder, so every coloring modifier gets the same summary
            // path; string.Format ignores the unused argument.
            return TryGetFormattedPath("item_summary.object", mod, out path);
        }

        /// <summary>
        /// A single resolved path is wrapped into a one-element array. Otherwise paths stays null
        /// and the result is false.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            if (TryGetFormattedPath("sounds_{0}.object", mod, out var path))
            {
                paths = new[] { path };
            }

            return paths != null;
        }

        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_coloringInfoProvider.IsActive)
            {
                path = null;
                return false;
            }
            // A negative index means the modifier is not one of the four coloring modifiers.
            int modIndex = ColoringModifiers.IndexOf(mod);
            if (modIndex >= 0)
            {
                // For example, ColoringSuper with "sounds_{0}.object" gives MainBundleId +
                // "/sounds_2.object".
                path = MainBundleId + "/" + string.Format(objectPattern, modIndex);
                return true;
            }
            path = null;
            return false;
        }
    }
}
