/*
 * Builds asset paths for the HeartsOrSpades mod from the skin and feature names exposed by
 * IHosInfoProvider. Three bundle ids (main, pre-round, minigame) are formatted from SkinName on
 * first use and cached, and the minigame, badge, progress bar, sound and summary paths append an
 * object name to one of them. The mod resolver methods answer only for
 * BingoModifiers.HeartsOrSpades while the provider reports IsActive; otherwise they give null and
 * false. GetOptionalBundleIds lists the same three ids.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.AssetsLoader;
using Packages;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common
{
    /// <summary>
    /// Provides various assets paths for HeartsOrSpades mode.
    /// </summary>
    internal class HosPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver, IModSummaryPathResolver, IOptionalAssetsBundleIdsProvider, IHosPathResolver
    {
        private readonly IHosInfoProvider _hosInfoProvider;

        /// <summary>
        /// Cached bundle ids, each filled on its first property read; the SkinName in effect at
        /// that moment is kept for this instance's lifetime, and later changes to it are not picked
        /// up.
        /// </summary>
        private string _preRoundBundleId;
        private string _mainBundleId;
        private string _minigameBundleId;

        private string PreRoundBundleId
        {
            // With SkinName S this yields
            // dynamic/features/bingo_modules/feature_mods/S_external/pre_round_elements, beside
            // the main bundle id that ends in S.
            get => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_hosInfoProvider.SkinName}_external/pre_round_elements");
        }

        private string MainBundleId
        {
            get => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_hosInfoProvider.SkinName}");
        }

        private string MinigameBundleId
        {
            get => _minigameBundleId ?? (_minigameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_hosInfoProvider.SkinName}_external/minigame");
        }

        public HosPathResolver(IHosInfoProvider hosInfoProvider)
        {
            _hosInfoProvider = hosInfoProvider;
        }

        [NotNull]
        public string GetMiniGamePath()
        {
            return $"{MinigameBundleId}/minigame.object";
        }

        [NotNull]
        public string GetPreRoundBadgePath()
        {
            return $"{PreRoundBundleId}/feature_bar#.object";
        }

        [NotNull]
        public string GetRoundProgressBarPath()
        {
            return $"{MainBundleId}/round_progress#.object";
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, [CanBeNull] out string path)
        {
            path = null;
            if (mod == BingoModifiers.HeartsOrSpades && _hosInfoProvider.IsActive)
            {
                // The icon path comes from the feature name via PackageList, not from the
                // skin-based bundles, and the method still returns false if that path is null or
                // empty.
                path = PackageList.GetFeatureModFullPath(_hosInfoProvider.InfoModel.FeatureName, "item_icon.object");
            }

            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.HeartsOrSpades && _hosInfoProvider.IsActive)
            {
                path = PackageList.GetFeatureModFullPath(_hosInfoProvider.InfoModel.FeatureName, "item_pick.object");
            }

            return !string.IsNullOrEmpty(path);
        }

        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, [CanBeNull] out string[] paths)
        {
            if (mod == BingoModifiers.HeartsOrSpades && _hosInfoProvider.IsActive)
            {
                // Order gives the priority: minigame sounds first, then main, then pre-round.
                paths = new string[]
                {
                    $"{MinigameBundleId}/sounds.object",
                    $"{MainBundleId}/sounds.object",
                    $"{PreRoundBundleId}/sounds.object"
                };
                return true;
            }

            paths = null;
            return false;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, [CanBeNull] out string path)
        {
            if (mod == BingoModifiers.HeartsOrSpades && _hosInfoProvider.IsActive)
            {
                // Unlike the idle and pick paths, success here doesn't depend on the resulting
                // string, which is never empty.
                path = $"{MinigameBundleId}/item_summary.object";
                return true;
            }

            path = null;
            return false;
        }

        public IEnumerable<string> GetOptionalBundleIds()
        {
            // As an iterator, the ids are only computed during enumeration, so enumerating is what
            // may trigger the first SkinName read.
            yield return MainBundleId;
            yield return PreRoundBundleId;
            yield return MinigameBundleId;
        }
    }
}
