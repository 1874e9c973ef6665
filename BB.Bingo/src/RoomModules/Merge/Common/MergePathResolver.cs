/*
 * Builds asset paths for the merge module under one bundle folder named by the current skin. Every
 * resolve method appends a fixed file name to MainBundleId. That same folder is reported as the
 * only optional bundle.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergePathResolver : IMergePathResolver, IModDauberPathResolver
    {
        private readonly IMergeInfoProvider _mergeInfoProvider;
        private string _mainBundleId;

        public MergePathResolver(IMergeInfoProvider mergeInfoProvider)
        {
            _mergeInfoProvider = mergeInfoProvider;
        }

        /// <summary>
        /// Built on first use and cached, so the skin name must already be set before any path is
        /// resolved. A later change of skin is not picked up.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_mergeInfoProvider.SkinName}");

        public IReadOnlyCollection<string> GetOptionalBundleIds() =>
            new[] {MainBundleId};

        public string ResolveCardViewPath() =>
            MainBundleId + "/card.object";

        public string ResolveItemViewPath() =>
            MainBundleId + "/merge_items.object";

        public string ResolvePreviewCardViewPath() =>
            MainBundleId + "/small_card.object";

        public string ResolveConfigPath() =>
            $"{MainBundleId}/config.json";

        public string ResolveStatsViewPath() =>
            MainBundleId + "/pattern.object";

        /// <summary>
        /// For example, cellCount 3 gives the merge_item_fly_3.object file inside the bundle
        /// folder.
        /// </summary>
        public string ResolveFlyItemViewPath(int cellCount) =>
            $"{MainBundleId}/merge_item_fly_{cellCount}.object";

        public string[] ResolveSoundsPaths() =>
            new[]
            {
                MainBundleId + "/sounds.object"
            };

        /// <summary>
        /// Only FreeSpace has a dauber here; any other modifier leaves path null and returns false.
        /// </summary>
        public bool TryResolveModDauberPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.FreeSpace)
                path = MainBundleId + "/free_daub.object";
            return !string.IsNullOrEmpty(path);
        }
    }
}
