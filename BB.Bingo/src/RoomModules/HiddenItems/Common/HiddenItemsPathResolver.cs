/*
 * Builds the asset paths for the hidden-items skin. A main bundle holds the card, fly, pattern,
 * under-tile effect, preview card, free-space dauber and sound objects, and a separate external
 * config bundle holds config.json. Both bundle ids are derived from the info provider's skin name.
 * Callers ask through typed methods, or through the mod dauber and sound resolver interfaces,
 * which answer only for one modifier each.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal class HiddenItemsPathResolver : IHiddenItemsPathResolver, IModSoundPathResolver, IModDauberPathResolver
    {
        private readonly IHiddenItemsInfoProvider _hiddenItemsInfoProvider;
        private string _mainBundleId;
        private string _configBundleId;

        /// <summary>
        /// Built on first access and cached, so the skin name is read once; a later change of skin
        /// is not picked up. The first access needs the info provider to be active. For skin "s"
        /// the result is "dynamic/features/bingo_modules/feature_mods/s".
        /// </summary>
        private string MainBundleId => _mainBundleId ??
                                       (_mainBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_hiddenItemsInfoProvider.SkinName}");

        /// <summary>
        /// For skin "s" the result is ".../feature_mods/s_external/config", and the config file is
        /// then ".../s_external/config/config.json".
        /// </summary>
        private string ConfigBundleId => _configBundleId ??
                                         (_configBundleId =
                                             $"dynamic/features/bingo_modules/feature_mods/{_hiddenItemsInfoProvider.SkinName}_external/config");

        public HiddenItemsPathResolver(IHiddenItemsInfoProvider hiddenItemsInfoProvider)
        {
            _hiddenItemsInfoProvider = hiddenItemsInfoProvider;
        }

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] { MainBundleId, ConfigBundleId };
        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";
        public string ResolveCardViewPath() => $"{MainBundleId}/card.object";
        public string ResolveRoundFlyItemViewPath() => $"{MainBundleId}/fly_idle.object";
        public string ResolveStatsPatternsViewPath() => $"{MainBundleId}/pattern.object";
        public string ResolveCardTileUnderAnimationViewPath() => $"{MainBundleId}/vfx_under.object";
        public string ResolvePreviewCardViewPath() => $"{MainBundleId}/small_card.object";

        /// <summary>
        /// Only FreeSpace gets a dauber path. Every other modifier leaves path null and returns
        /// false.
        /// </summary>
        public bool TryResolveModDauberPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.FreeSpace)
            {
                path = $"{MainBundleId}/free_daub.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Only the HiddenItems modifier resolves, to a single sounds scene in the main bundle. Any
        /// other modifier returns false with null paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.HiddenItems)
            {
                paths = new[] { $"{MainBundleId}/sounds.object" };
                return true;
            }

            paths = null;
            return false;
        }
    }
}
