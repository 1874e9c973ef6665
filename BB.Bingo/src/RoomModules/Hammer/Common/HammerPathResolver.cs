/*
 * Builds asset paths for the hammer module from three bundle ids, each derived from the current
 * skin name. The main bundle holds the round progress bar and the per-modifier idle, pick, hide
 * and sound scenes. The pre-round external bundle holds the egg badge and buy-card indicator
 * objects, and the minigame external bundle holds the minigame scene, reward views and summaries.
 * Bundle ids are built lazily from the info provider's SkinName and cached, so the info model must
 * hold a skin before the first path is requested. The same three ids are also reported as optional
 * bundles for loading.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Utils;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    public class HammerPathResolver : IModIdlePathResolver, IModPickPathResolver, IModSoundPathResolver, 
        IModHideAnimPathResolver, IModSummaryPathResolver, IHammerPathResolver, IOptionalAssetsBundleIdsProvider
    {
        /// <summary>
        /// Last path segment of the pre-round external bundle id.
        /// </summary>
        private const string PreRoundNamespace = "pre_round_elements";
        /// <summary>
        /// Last path segment of the minigame external bundle id.
        /// </summary>
        private const string MinigameNamespace = "minigame";

        /// <summary>
        /// Object file names inside the bundles; each is appended to a bundle id after a slash.
        /// </summary>
        private const string SmallRewardViewObjectd = "little_reward.object";
        private const string SummarySmallRewardViewObjectd = "little_reward_summary.object";
        private const string PromoSmallRewardViewObjectd = "big_reward.object";
        private const string PromoSummarySmallRewardViewObjectd = "big_reward_summary.object";
        private const string SpecialBoxSummaryViewObjectd = "special_box_summary.object";
        private const string ExternalRewardsContainerObjectd = "external_rewards_fly_wrapper.object";
        private const string SummaryEggRewardViewObject = "item_summary2.object";
        private const string ProgressBarIncreasingAnimationViewObjectd = "fly_idle.object";
        private const string PreRoundBadgeViewObjectd = "rank_panel_hammer#.object";
        private const string RoundProgressBarViewObject = "round_progres#.object";
        private const string BuyCardFlamesIndicatorBadgeObject = "buy_cards_hammer_indicator.object";
        private const string BuyCardFlamesIndicatorBadgeHolderObject = "buy_cards_hammer_pa_over#.object";

        /// <summary>
        /// Supplies SkinName, the only input that varies between the built bundle ids.
        /// </summary>
        private readonly IHammerInfoProvider _hammerModuleInfoProvider;

        /// <summary>
        /// Caches for the three bundle ids; they stay empty until first read, then hold the built
        /// string.
        /// </summary>
        private string _hammerMainBundleId;
        private string _hammerPreRoundExternalBundleId;
        private string _hammerMinigameExternalBundleId;

        public HammerPathResolver(IHammerInfoProvider hammerModuleInfoProvider)
        {
            _hammerModuleInfoProvider = hammerModuleInfoProvider;
        }

        /// <summary>
        /// The id is built once and reused, so a skin change after the first read does not change
        /// later paths.
        /// </summary>
        private string HammerMainBundleId
        {
            get
            {
                if (string.IsNullOrEmpty(_hammerMainBundleId))
                {
                    // For a skin named forest this yields
                    // dynamic/features/bingo_modules/feature_mods/forest.
                    _hammerMainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_hammerModuleInfoProvider.SkinName}";
                }

                return _hammerMainBundleId;
            }
        }

        private string HammerPreRoundExternalBundleId
        {
            get
            {
                if (string.IsNullOrEmpty(_hammerPreRoundExternalBundleId))
                {
                    // For a skin named forest this yields
                    // dynamic/features/bingo_modules/feature_mods/forest_external/pre_round_elements.
                    _hammerPreRoundExternalBundleId =
                        $"dynamic/features/bingo_modules/feature_mods/{_hammerModuleInfoProvider.SkinName}_external/{PreRoundNamespace}";
                }

                return _hammerPreRoundExternalBundleId;
            }
        }

        private string HammerMinigameExternalBundleId
        {
            get
            {
                if (string.IsNullOrEmpty(_hammerMinigameExternalBundleId))
                {
                    // Same external folder as the pre-round id, ending in minigame instead of
                    // pre_round_elements.
                    _hammerMinigameExternalBundleId =
                        $"dynamic/features/bingo_modules/feature_mods/{_hammerModuleInfoProvider.SkinName}_external/{MinigameNamespace}";
                }

                return _hammerMinigameExternalBundleId;
            }
        }

        /// <summary>
        /// The egg badge comes from the pre-round bundle, not from the minigame bundle.
        /// </summary>
        public string ResolveEggBadgeViewPath()
        {
            return $"{HammerPreRoundExternalBundleId}/{PreRoundBadgeViewObjectd}";
        }

        public string ResolveProgressBarIncreasingAnimationViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{ProgressBarIncreasingAnimationViewObjectd}";
        }

        public string ResolveSmallRewardViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{SmallRewardViewObjectd}";
        }

        public string ResolvePromoSmallRewardViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{PromoSmallRewardViewObjectd}";
        }

        public string ResolveSummarySmallRewardViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{SummarySmallRewardViewObjectd}";
        }

        public string ResolvePromoSummarySmallRewardViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{PromoSummarySmallRewardViewObjectd}";
        }

        public string ResolveSpecialBoxSummaryViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{SpecialBoxSummaryViewObjectd}";
        }

        public string ResolveExternalRewardsContainerViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{ExternalRewardsContainerObjectd}";
        }

        public string ResolveMiniGamePath()
        {
            // The scene file name is inline rather than a constant.
            return $"{HammerMinigameExternalBundleId}/scene.object";
        }

        /// <summary>
        /// The badge and its holder both come from the pre-round bundle; the views factory passes
        /// the holder path first.
        /// </summary>
        public string ResolveBuyCardFlamesIndicatorBadgePath()
        {
            return $"{HammerPreRoundExternalBundleId}/{BuyCardFlamesIndicatorBadgeObject}";
        }

        public string ResolveBuyCardFlamesIndicatorBadgeHolderPath()
        {
            return $"{HammerPreRoundExternalBundleId}/{BuyCardFlamesIndicatorBadgeHolderObject}";
        }

        /// <summary>
        /// The round progress bar is the only named view read from the main bundle.
        /// </summary>
        public string ResolveRoundProgressBarViewPath()
        {
            return $"{HammerMainBundleId}/{RoundProgressBarViewObject}";
        }

        public string ResolveEggRewardSummaryViewPath()
        {
            return $"{HammerMinigameExternalBundleId}/{SummaryEggRewardViewObject}";
        }

        /// <summary>
        /// Hammer and HammerSuper are checked separately; any other modifier leaves path null and
        /// returns false.
        /// </summary>
        public bool TryResolveModHideAnimPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.Hammer)
            {
                path = $"{HammerMainBundleId}/item_hide.object";
            }
            if (mod == BingoModifiers.HammerSuper)
            {
                // The format produces item_hide_super.object.
                path = $"{HammerMainBundleId}/{string.Format("item_hide_{0}.object", "super")}";
            }
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Follows the same pattern as the hide path: item_idle.object for Hammer,
        /// item_idle_super.object for HammerSuper, false for any other modifier.
        /// </summary>
        public bool TryResolveModIdlePath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.Hammer)
            {
                path = $"{HammerMainBundleId}/item_idle.object";
            }
            if (mod == BingoModifiers.HammerSuper)
            {
                path = $"{HammerMainBundleId}/{string.Format("item_idle_{0}.object", "super")}";
            }
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Uses the same per-modifier split with the pick object names.
        /// </summary>
        public bool TryResolveModPickPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.Hammer)
            {
                path = $"{HammerMainBundleId}/item_pick.object";
            }
            if (mod == BingoModifiers.HammerSuper)
            {
                path = $"{HammerMainBundleId}/{string.Format("item_pick_{0}.object", "super")}";
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Returns three scenes in priority order: the shared main-bundle sounds, then the
        /// modifier-specific ones (ordinary for Hammer, super for HammerSuper), then the minigame
        /// bundle's sounds.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod.In(BingoModifiers.Hammer, BingoModifiers.HammerSuper))
            {
                paths = new string[3];
                paths[0] = $"{HammerMainBundleId}/sounds.object";
                // Only Hammer and HammerSuper reach here, so anything other than Hammer picks
                // sounds_super.object.
                paths[1] = $"{HammerMainBundleId}/" +
                    $"{(mod == BingoModifiers.Hammer ? "sounds_ordinary.object" : "sounds_super.object")}";
                paths[2] = $"{HammerMinigameExternalBundleId}/sounds.object";

                return true;
            }

            paths = null;
            return false;
        }

        /// <summary>
        /// Only the plain Hammer modifier has a summary path; HammerSuper gets false here.
        /// </summary>
        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path)
        {
            path = null;
            if (mod == BingoModifiers.Hammer)
            {
                path = $"{HammerMinigameExternalBundleId}/item_summary.object";
            }

            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// A lazy iterator, so enumerating it builds and caches any bundle id not yet built, which
        /// reads SkinName at that point.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return HammerMainBundleId;
            yield return HammerPreRoundExternalBundleId;
            yield return HammerMinigameExternalBundleId;
        }
    }
}
