/*
 * Builds pyramid asset paths from two bundle ids derived from the info provider's SkinName: a main
 * bundle and an external minigame bundle. Both ids are computed on first use and cached, so a
 * later change to SkinName does not change them. View, config and sound paths are one of these ids
 * followed by a file name, and both ids are also reported as optional bundles to load.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal class PyramidPathResolver : IPyramidPathResolver, IModSoundPathResolver, IOptionalAssetsBundleIdsProvider
    {
        private readonly IPyramidInfoProvider _infoProvider;

        private string _minigameBundleId;
        private string _mainBundleId;

        public PyramidPathResolver(IPyramidInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// For a skin named S, the main id ends in feature_mods/S and the minigame id ends in
        /// feature_mods/S_external/minigame.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}");

        private string MinigameBundleId => _minigameBundleId ?? (_minigameBundleId =
            $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}" +
            $"_external/{"minigame"}");

        public string ResolveMiniGameViewPath() => $"{MinigameBundleId}/scene.object";

        public string ResolveFeatureBarPath() => $"{MainBundleId}/round_progress#.object";

        public string ResolveProgressSummaryView() =>
            $"{MainBundleId}/item_summary.object";

        public string ResolveWinSummaryView() => $"{MinigameBundleId}/item_summary.object";

        public string ResolveConfigPath() => $"{MinigameBundleId}/config.json";

        /// <summary>
        /// Sound scenes are returned only for modifiers listed in PyramidConstants.Modifiers; for
        /// any other modifier, paths is null and the method returns false. The main bundle's sound
        /// scene comes first in the array.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (!mod.In(PyramidConstants.Modifiers.ToArray()))
            {
                paths = null;
                return false;
            }

            paths = new[]
            {
                $"{MainBundleId}/sounds.object",
                $"{MinigameBundleId}/sounds.object",
            };
            return true;
        }

        /// <summary>
        /// Iterator yielding the minigame id first and the main id second, evaluated only when
        /// enumerated.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return MinigameBundleId;
            yield return MainBundleId;
        }
    }
}
