/*
 * Builds asset paths for the Doors modifier from the skin name held by the info provider. Three
 * bundle ids are built: the main bundle, the mini-game bundle and the pre-round bundle. Each id is
 * computed on first use and then cached for the life of the resolver. Each Resolve method appends
 * an object file name to one of these bundles. The same ids are offered as optional bundles to
 * load and as sound scenes, but only while the module is active.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.Doors.Common
{
    public class DoorsPathResolver : IDoorsPathResolver, IOptionalAssetsBundleIdsProvider, IModSoundPathResolver
    {
        private readonly IDoorsInfoProvider _infoProvider;

        /// <summary>
        /// Caches for the bundle ids; null until first read, after which a later SkinName change is
        /// not seen.
        /// </summary>
        private string _minigameBundleId;
        private string _mainBundleId;
        private string _preRoundBundleId;

        public DoorsPathResolver(IDoorsInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// With SkinName "doors_a" this yields
        /// "dynamic/features/bingo_modules/feature_mods/doors_a"; the mini-game and pre-round ids
        /// add "_external/minigame" and "_external/pre_round_elements" to that skin name.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}");

        private string MinigameBundleId =>
            _minigameBundleId ?? (_minigameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}_external/minigame");

        private string PreRoundBundleId =>
            _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_infoProvider.SkinName}_external/pre_round_elements");

        public string ResolveMiniGameViewPath() => $"{MinigameBundleId}/scene.object";

        public string ResolveMiniGameMiltiplierViewPath() => $"{MinigameBundleId}/multiplier.object";

        /// <summary>
        /// World 2 resolves to "&lt;minigame bundle&gt;/world_2.object".
        /// </summary>
        public string ResolveMiniGameWorldViewPath(int worldNumber) => $"{MinigameBundleId}/world_{worldNumber}.object";

        public string ResolveBuyCardIndicatorPath() => $"{PreRoundBundleId}/buy_cards_indicator.object";

        public string ResolveBuyCardIndicatorHolderPath() => $"{PreRoundBundleId}/buy_cards_ph#.object";

        /// <summary>
        /// The progress summary comes from the main bundle, while ResolveSummaryWinViewPath uses a
        /// file of the same name in the mini-game bundle.
        /// </summary>
        public string ResolveSummaryProgressViewPath() => $"{MainBundleId}/item_summary.object";

        public string ResolveSummaryWinViewPath() => $"{MinigameBundleId}/item_summary.object";

        public string ResolvePreRoundProgressBarPath() => $"{PreRoundBundleId}/rank_panel#.object";

        public string ResolveRoundProgressBarPath() => $"{MainBundleId}/round_progress#.object";

        public string ResolveBubbleClickPath() => $"{MinigameBundleId}/bubble_click.object";

        public string ResolveRewardContainerStateViewPath() => $"{MinigameBundleId}/external_rewards_container.object";

        /// <summary>
        /// An iterator, so IsActive is checked when the sequence is enumerated, not when this
        /// method is called; an inactive module yields an empty sequence.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            if (_infoProvider.IsActive)
            {
                yield return MainBundleId;
                yield return MinigameBundleId;
                yield return PreRoundBundleId;
            }
        }

        /// <summary>
        /// Succeeds only for the Doors modifier while the module is active. Main-bundle sounds come
        /// before mini-game sounds in the array. Otherwise paths is null and the result is false.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Doors && _infoProvider.IsActive)
            {
                paths = new string[]
                    {$"{MainBundleId}/sounds.object", $"{MinigameBundleId}/sounds.object"};
                return true;
            }
            paths = null;
            return false;
        }
    }
}
