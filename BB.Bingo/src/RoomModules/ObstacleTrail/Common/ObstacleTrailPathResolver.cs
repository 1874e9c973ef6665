/*
 * Builds asset bundle ids and asset paths for the obstacle trail module from the current skin
 * name. Five bundle roots (main, pre-round, minigame, config and summary) are derived lazily and
 * cached on first read, and each path method appends a file name to one of them. Tier paths put
 * the tier number directly after the minigame root, and GetOptionalBundleIds lists one such tier
 * bundle per progress level. The roots read SkinName, so the info provider must hold an active
 * payload before any call here, and a skin change after the first read is not picked up.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;
using Ioc;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal class ObstacleTrailPathResolver : IObstacleTrailPathResolver
    {

        private readonly IObstacleTrailInfoProvider _obstacleTrailInfoProvider;

        /// <summary>
        /// Null until first read, then fixed for the lifetime of this instance.
        /// </summary>
        private string _mainBundleId;
        private string _miniGameBundleId;
        private string _configBundleId;
        private string _preRoundBundleId;
        private string _summaryBundleId;

        public ObstacleTrailPathResolver(IObstacleTrailInfoProvider obstacleTrailInfoProvider)
        {
            _obstacleTrailInfoProvider = obstacleTrailInfoProvider;
        }

        /// <summary>
        /// Example: with skin name alpha this becomes
        /// dynamic/features/bingo_modules/feature_mods/alpha, while the other roots sit under
        /// alpha_external with their own subfolder.
        /// </summary>
        private string MainBundleId => _mainBundleId ??
                                   (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_obstacleTrailInfoProvider.SkinName}"); 
        
        private string PreRoundBundleId => _preRoundBundleId ??
                                       (_preRoundBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_obstacleTrailInfoProvider.SkinName}_external/pre_round_elements");

        private string MiniGameBundleId => _miniGameBundleId ??
                                      (_miniGameBundleId =
                                          $"dynamic/features/bingo_modules/feature_mods/{_obstacleTrailInfoProvider.SkinName}_external/minigame");

        private string ConfigBundleId => _configBundleId ??
                                      (_configBundleId =
                                          $"dynamic/features/bingo_modules/feature_mods/{_obstacleTrailInfoProvider.SkinName}_external/config");

        private string SummaryBundleId => _summaryBundleId ??
                                       (_summaryBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_obstacleTrailInfoProvider.SkinName}_external/summary");

        /// <summary>
        /// Returns the five roots first, then one minigame tier bundle per progress level, in level
        /// order.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            var bundles = new List<string>(5)
            {
                MainBundleId,
                PreRoundBundleId,
                MiniGameBundleId,
                ConfigBundleId,
                SummaryBundleId,
            };
            
            // Example: levels numbered 1 and 2 add the minigame root suffixed with 1 and with 2,
            // giving seven entries. Duplicate level numbers add duplicate entries.
            _obstacleTrailInfoProvider
                .ProgressModel.Levels
                .Select(l => l.Number)
                .ForEach(id => bundles.Add(ResolveMiniGameTierPath(id)));
            
            return bundles;
        }

        public string ResolvePreRoundProgressViewPath() =>
            PreRoundBundleId + "/progress_bar#.object";

        public string ResolvePreRoundMaximizedProgressWidgetViewPath() =>
            PreRoundBundleId + "/maxmode_popup_evm#.object";

        public string ResolvePreRoundMaximizedStartViewPath() =>
            PreRoundBundleId + "/maxmode_item_start.object";
        
        public string ResolvePreRoundMaximizedFinishViewPath() =>
            PreRoundBundleId + "/maxmode_item_finish.object";

        /// <summary>
        /// The type number is inserted unchanged, so type 4 gives maxmode_obstacle_4.object under
        /// the pre-round root.
        /// </summary>
        public string ResolvePreRoundMaximizedObstacleViewPath(int type) =>
            $"{PreRoundBundleId}/maxmode_obstacle_{type}.object";

        public string ResolvePreRoundMaximizedCharacterViewPath() =>
            PreRoundBundleId + "/maxmode_character.object";

        /// <summary>
        /// Tier 2 gives maxmode_bg_tier_2.object in the pre-round bundle, not in a minigame tier
        /// bundle.
        /// </summary>
        public string ResolvePreRoundMaximizedBackgroundViewPath(int tier) =>
            $"{PreRoundBundleId}/maxmode_bg_tier_{tier}.object";

        public string ResolvePreRoundProgressMinimizedToolViewPath() =>
            PreRoundBundleId + "/inventory_min.object";

        public string ResolvePreRoundProgressMinimizedCharacterViewPath() =>
            PreRoundBundleId + "/indicator_min.object";

        public string ResolvePreRoundChangeModeAnimationViewPath() =>
            PreRoundBundleId + "/bff_over_evm#.object"; 

        public string ResolveConfigPath() =>
            ConfigBundleId + "/config.json";

        public string ResolveMiniGameViewPath() =>
            MiniGameBundleId + "/minigame.object";

        public string ResolveSoundsPath() =>
            MiniGameBundleId + "/sounds.object";
        
        public string ResolveSummaryCollectItemsViewPath() =>
            MiniGameBundleId + "/summary_collect_items.object";

        public string ResolveTutorialPopupViewPath() =>
            MiniGameBundleId + "/tutorial_popup.object";

        /// <summary>
        /// There is no slash between the root and tierId, so tier 2 resolves to
        /// alpha_external/minigame2/transition_popup.object, inside the tier bundle that
        /// GetOptionalBundleIds lists.
        /// </summary>
        public string ResolveTransitionPopupViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/transition_popup.object";

        /// <summary>
        /// The tier selects the bundle and the type selects the file: tier 1 with type 3 gives
        /// minigame1/character_3.object.
        /// </summary>
        public string ResolveMapCharacterViewPath(int tierId, int type) =>
            $"{MiniGameBundleId}{tierId}/character_{type}.object";

        public string ResolveTierContentViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/world.object";

        public string ResolveObstacleViewPath(int tierId, int type) =>
            $"{MiniGameBundleId}{tierId}/obstacle_{type}.object";

        public string ResolveInventoryPopupViewPath() =>
            MiniGameBundleId + "/inventory_popup.object";

        public string ResolveToolViewPath() =>
            MiniGameBundleId + "/fly_tool.object";
        
        public string ResolveFlyToolViewPath() =>
            MiniGameBundleId + "/bar_fly.object";
        
        public string ResolveMapPartStartViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/page_start_tier.object";

        public string ResolveMapPartEndViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/page_end_tier.object";

        public string ResolveMapPartViewPath(int tierId, int type) =>
            $"{MiniGameBundleId}{tierId}/page_{type}.object";

        /// <summary>
        /// Lives in the main bundle rather than an external one; modeIndex 0 gives
        /// win_animation_0#.object.
        /// </summary>
        public string ResolveBingoAnimationViewPath(int modeIndex) =>
            $"{MainBundleId}/win_animation_{modeIndex}#.object";

        public string ResolveProgressBarObstacleViewPath() =>
            MiniGameBundleId + "/bar_obstacle.object";
        
        public string ResolveRoundFeatureBarViewPath() =>
            MainBundleId + "/round_progress#@.object";
        
        public string ResolveBingoFlyItemViewPath() =>
            MainBundleId + "/bar_fly#.object";
        
        /// <summary>
        /// Same tier prefix as the other tier paths; tier 3 gives
        /// minigame3/complete_rewards.object.
        /// </summary>
        public string ResolveObstacleRewardViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/complete_rewards.object";  
        
        public string ResolveMilestoneRewardViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/milestone_reward.object"; 
        
        public string ResolveFinalRewardViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/final_rewards.object"; 

        /// <summary>
        /// Summary views come from the summary root, not the minigame root.
        /// </summary>
        public string ResolveSummaryCollectedToolsViewPath() =>
            SummaryBundleId + "/summary_tools_progress.object";

        public string ResolveSummaryObstacleRewardsViewPath() =>
            SummaryBundleId + "/summary_obstacle_rewards.object";

        public string ResolveSummaryLevelRewardsViewPath() =>
            SummaryBundleId + "/summary_level_rewards.object";
        
        public string ResolveMinigameWinTransitionPopupViewPath() =>
            MiniGameBundleId + "/minigame_win_transition_popup.object";

        public string ResolveBackgroundViewPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}/page.object";
        
        /// <summary>
        /// Returns the same path as ResolveSoundsPath, wrapped in a one-element array.
        /// </summary>
        public string[] ResolveSoundsPaths() =>
            new string[] { MiniGameBundleId + "/sounds.object" };

        /// <summary>
        /// Uses the same root-plus-tier format that each tier path method builds inline, so the
        /// listed bundles match the paths requested later.
        /// </summary>
        private string ResolveMiniGameTierPath(int tierId) =>
            $"{MiniGameBundleId}{tierId}";
    }
}
