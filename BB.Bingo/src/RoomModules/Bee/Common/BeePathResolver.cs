/*
 * Builds asset paths and bundle ids for the Bee mod from the skin name supplied by the info
 * provider. Five bundle ids share one prefix; each is built on first use and then cached in a
 * field. Each Resolve method appends a fixed file name to one of these ids. The bundle-id
 * providers report pages as mandatory and main, pre-round and mini-game as optional, and the sound
 * resolver answers only for the Bee modifier.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.AssetsLoader;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.Bee.Common
{
    /// <summary>
    /// The class fills four roles, so an instance used for several of them shares the same cached
    /// bundle ids.
    /// </summary>
    internal class BeePathResolver : IBeePathResolver, IOptionalAssetsBundleIdsProvider,
        IMandatoryAssetsBundleIdsProvider, IModSoundPathResolver
    {
        private readonly IBeeInfoProvider _beeInfoProvider;
        /// <summary>
        /// These are the caches behind the lazy bundle id properties below, and each stays null
        /// until its property is first read.
        /// </summary>
        private string _configBundleId;
        private string _mainBundleId;

        private string _miniGameBundleId;
        private string _pagesBundleId;
        private string _preRoundBundleId;

        public BeePathResolver(IBeeInfoProvider beeInfoProvider)
        {
            _beeInfoProvider = beeInfoProvider;
        }

        /// <summary>
        /// On the first read the ?? finds the field null, builds the path and stores it, and later
        /// reads return the stored string even if SkinName has since changed. For a skin named bee
        /// this gives dynamic/features/bingo_modules/feature_mods/bee_external/config.
        /// </summary>
        private string ConfigBundleId =>
            _configBundleId ?? (_configBundleId =
                $"dynamic/features/bingo_modules/feature_mods/{_beeInfoProvider.SkinName}_external/config");

        /// <summary>
        /// The main bundle sits directly under the skin name, without the _external segment that
        /// the other four ids use.
        /// </summary>
        private string MainBundleId =>
            _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_beeInfoProvider.SkinName}");

        private string PreRoundBundleId =>
            _preRoundBundleId ?? (_preRoundBundleId =
                $"dynamic/features/bingo_modules/feature_mods/{_beeInfoProvider.SkinName}_external/pre_round_elements");

        private string MiniGameBundleId =>
            _miniGameBundleId ?? (_miniGameBundleId =
                $"dynamic/features/bingo_modules/feature_mods/{_beeInfoProvider.SkinName}_external/minigame");

        private string PagesBundleId =>
            _pagesBundleId ?? (_pagesBundleId =
                $"dynamic/features/bingo_modules/feature_mods/{_beeInfoProvider.SkinName}_external/pages");

        public string ResolveMiniGameViewPath()
        {
            return $"{MiniGameBundleId}/minigame.object";
        }

        public string ResolveRoundFeatureBarViewPath()
        {
            return $"{MainBundleId}/feature_bar#@.object";
        }

        public string ResolveWinStateViewPath()
        {
            return $"{MiniGameBundleId}/summary_rewards.object";
        }

        /// <summary>
        /// modeIndex is inserted without checks, so mode 2 resolves to the main id followed by
        /// /mode2#.object.
        /// </summary>
        public string ResolveRoundFeatureBarContentViewPath(int modeIndex)
        {
            return $"{MainBundleId}/mode{modeIndex}#.object";
        }

        /// <summary>
        /// The config bundle is not listed by either bundle-id provider.
        /// </summary>
        public string ResolveConfigPath()
        {
            return $"{ConfigBundleId}/config.json";
        }

        public string ResolvePreRoundWidgetViewPath()
        {
            return $"{PreRoundBundleId}/feature_bar#@.object";
        }

        /// <summary>
        /// The sequence yields lazily, so each id is built only when the caller enumerates that
        /// far.
        /// </summary>
        public IEnumerable<string> GetOptionalBundleIds()
        {
            yield return MainBundleId;
            yield return PreRoundBundleId;
            yield return MiniGameBundleId;
        }

        /// <summary>
        /// Pages is the only mandatory bundle, and ResolvePageViewPath is the only path drawn from
        /// it.
        /// </summary>
        public IEnumerable<string> GetMandatoryBundleIds()
        {
            yield return PagesBundleId;
        }

        public string ResolveMapViewPath()
        {
            return $"{PreRoundBundleId}/map#.object";
        }

        public string ResolveRegularMilestoneViewPath()
        {
            return $"{MiniGameBundleId}/regular_milestone.object";
        }

        public string ResolveAdditionalMilestoneViewPath()
        {
            return $"{MiniGameBundleId}/additional_milestone.object";
        }

        public string ResolveAdditionalRewardViewPath()
        {
            return $"{MiniGameBundleId}/additional_reward.object";
        }

        public string ResolveFinalMilestoneViewPath()
        {
            return $"{MiniGameBundleId}/final_milestone.object";
        }

        public string ResolveInactiveModeCharacterViewPath()
        {
            return $"{PreRoundBundleId}/character.object";
        }

        public string ResolveInactiveModeRegularMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/regular_milestone.object";
        }

        public string ResolveInactiveModeFinalMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/final_milestone.object";
        }

        public string ResolveTutorialPopupViewPath()
        {
            return $"{MiniGameBundleId}/tutorial_popup.object";
        }

        public string ResolveTryAgainPopupViewPath()
        {
            return $"{MiniGameBundleId}/no_bingo_popup.object";
        }

        public string ResolveRewardContainerViewPath()
        {
            return $"{MiniGameBundleId}/summary_row.object";
        }

        public string ResolveStagedChestContainerViewPath()
        {
            return $"{MiniGameBundleId}/summary_chest_row.object";
        }

        public string ResolveProgressStateViewPath()
        {
            return $"{MiniGameBundleId}/summary_no_rewards.object";
        }

        public string ResolveRewardExplosionStateViewPath()
        {
            return $"{MiniGameBundleId}/reward_explosion.object";
        }

        /// <summary>
        /// As with the other mode paths, index 1 gives win_animation_1#.object in the main bundle.
        /// </summary>
        public string ResolveBingoAnimationViewPath(int modeIndex)
        {
            return $"{MainBundleId}/win_animation_{modeIndex}#.object";
        }

        /// <summary>
        /// livesCount goes straight into the file name, so 3 gives live3.object in the mini-game
        /// bundle.
        /// </summary>
        public string ResolveLivesReplenishmentViewPath(int livesCount)
        {
            return $"{MiniGameBundleId}/live{livesCount}.object";
        }

        public string ResolveFlyItemViewPath(int modeIndex)
        {
            return $"{MainBundleId}/item_fly_{modeIndex}#.object";
        }

        public string ResolvePurchasePopupViewPath()
        {
            return $"{MiniGameBundleId}/purchase_popup.object";
        }

        public string ResolvePageViewPath()
        {
            return $"{PagesBundleId}/page.object";
        }

        /// <summary>
        /// Only BingoModifiers.Bee gets true and three paths, in the order pre-round, mini-game,
        /// main. Any other modifier gets false and a null array, so callers must check the result
        /// before using paths.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.Bee)
            {
                paths = new[]
                {
                    $"{PreRoundBundleId}/sounds.object",
                    $"{MiniGameBundleId}/sounds.object",
                    $"{MainBundleId}/sounds.object"
                };
                return true;
            }

            paths = null;
            return false;
        }

        public string ResolveRewardContainersStateViewPath()
        {
            return $"{MiniGameBundleId}/summary_rewards_extra.object";
        }
    }
}
