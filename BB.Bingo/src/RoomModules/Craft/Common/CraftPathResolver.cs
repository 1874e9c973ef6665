using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.Craft.Common
{
    /// <summary>
    /// The craft room module's paths, laid out as the coloring module's are (a bingo_mod and a
    /// pre_round_elements bundle under the event's theme; the file names follow the coloring ones).
    /// </summary>
    internal class CraftPathResolver : ICraftPathResolver, IModIdlePathResolver, IModPickPathResolver,
        IModSoundPathResolver, IModSummaryPathResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// Array position sets the number in mod-specific file names, e.g. CraftBig is index 1,
        /// giving "item_idle_1.object"; reordering this list renames the assets it resolves.
        /// </summary>
        private static readonly BingoModifiers[] CraftModifiers = {
            BingoModifiers.CraftNormal,
            BingoModifiers.CraftBig,
            BingoModifiers.CraftSuper,
            BingoModifiers.CraftMega
        };
        
        private readonly ICraftInfoProvider _craftInfoProvider;

        private string _mainBundleId;
        private string _preRoundBundleId;

        public CraftPathResolver(ICraftInfoProvider craftInfoProvider)
        {
            _craftInfoProvider = craftInfoProvider;
        }
        
        /// <summary>
        /// Cached on first use, so the skin name read at that moment stays in effect for the life
        /// of this resolver, even if the active theme changes.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/craft/themes/{_craftInfoProvider.SkinName}/bingo_mod");
        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/craft/themes/{_craftInfoProvider.SkinName}/pre_round_elements");

        public string GetBuyCardsIndicatorPath()
        {
            return PreRoundBundleId + "/buy_cards_craft_indicator.object";
        }

        public string GetBuyCardsIndicatorHolderPath()
        {
            return PreRoundBundleId + "/buy_cards_craft_pa_over#.object";
        }

        public string GetStartMiniGameBadgeViewPath()
        {
            return PreRoundBundleId + "/minigame_btn#.object";
        }

        public string GetStartMiniGameBadgeContainerViewPath()
        {
            return PreRoundBundleId + "/minigame_btn_over#.object";
        }

        /// <summary>
        /// Theme bundles are only requested while craft is active; reading them while inactive
        /// would fail on SkinName.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_craftInfoProvider.IsActive)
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

        /// <summary>
        /// This pattern has no placeholder, so every craft mod resolves to the same summary
        /// file.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            return TryGetFormattedPath("item_summary.object", mod, out path);
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            paths = null;
            if (TryGetFormattedPath("sounds_{0}.object", mod, out var path))
            {
                paths = new[] { path };
            }

            return paths != null;
        }

        /// <summary>
        /// Fails with a null path when craft is inactive or the mod is not a craft mod.
        /// </summary>
        private bool TryGetFormattedPath(string objectPattern, BingoModifiers mod, out string path)
        {
            if (!_craftInfoProvider.IsActive)
            {
                path = null;
                return false;
            }
            int modIndex = CraftModifiers.IndexOf(mod);
            if (modIndex >= 0)
            {
                path = MainBundleId + "/" + string.Format(objectPattern, modIndex);
                return true;
            }
            path = null;
            return false;
        }
    }
}
