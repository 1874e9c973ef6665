/*
 * Builds the asset paths for a plain trail skin. Five bundle ids are derived from the provider's
 * skin name under the shared feature_mods folder, and each resolve method appends a fixed object
 * or json file name to one of them. The main bundle is the skin folder itself, while the mini
 * game, config, pre round and summary bundles sit in subfolders of "<skin>_external". Each bundle
 * id is computed on first use and then cached, so the skin name is read at most once per bundle
 * for the life of the instance.
 */
namespace BB.Bingo.RoomModules.PlainTrail.Common
{
    using System.Collections.Generic;

    internal class PlainTrailPathResolver : IPlainTrailPathResolver
    {
        private readonly IPlainTrailInfoProvider _plainTrailInfoProvider;
        /// <summary>
        /// Backing caches for the bundle id properties below; each stays null until its property is
        /// first read.
        /// </summary>
        private string _mainBundleId;
        private string _miniGameBundleId;
        private string _configBundleId;
        private string _preRoundBundleId;
        private string _summaryBundleId;

        public PlainTrailPathResolver(
            IPlainTrailInfoProvider plainTrailInfoProvider
        )
        {
            _plainTrailInfoProvider = plainTrailInfoProvider;
        }

        /// <summary>
        /// The assignment inside the ?? fills the cache on first read, so if SkinName later changes
        /// this instance keeps returning the earlier value. For a skin named "forest" this yields
        /// "dynamic/features/bingo_modules/feature_mods/forest".
        /// </summary>
        private string MainBundleId => _mainBundleId
                                       ?? (_mainBundleId =
                                           $"dynamic/features/bingo_modules/feature_mods/{_plainTrailInfoProvider.SkinName}");

        /// <summary>
        /// Uses the same lazy caching as the main bundle; for skin "forest" the result ends in
        /// "forest_external/minigame".
        /// </summary>
        private string MiniGameBundleId => _miniGameBundleId
                                           ?? (_miniGameBundleId =
                                               $"dynamic/features/bingo_modules/feature_mods/{_plainTrailInfoProvider.SkinName}_external/minigame");

        private string ConfigBundleId => _configBundleId
                                         ?? (_configBundleId =
                                             $"dynamic/features/bingo_modules/feature_mods/{_plainTrailInfoProvider.SkinName}_external/config");

        private string PreRoundBundleId => _preRoundBundleId
                                           ?? (_preRoundBundleId =
                                               $"dynamic/features/bingo_modules/feature_mods/{_plainTrailInfoProvider.SkinName}_external/pre_round_elements");

        private string SummaryBundleId => _summaryBundleId
                                          ?? (_summaryBundleId =
                                              $"dynamic/features/bingo_modules/feature_mods/{_plainTrailInfoProvider.SkinName}_external/summary");

        /// <summary>
        /// Returns all five bundle ids in main, mini game, config, pre round, summary order, as a
        /// new array on each call; reading them here also fills any cache not yet set.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[] { MainBundleId, MiniGameBundleId, ConfigBundleId, PreRoundBundleId, SummaryBundleId };
        }

        public string ResolveConfigPath()
        {
            // The config is a single json file at the root of the config bundle, for example
            // ".../forest_external/config/config.json".
            return $"{ConfigBundleId}/config.json";
        }

        public string ResolveMiniGameSceneViewPath()
        {
            return $"{MiniGameBundleId}/minigame.object";
        }

        public string ResolveMiniGameContentViewPath()
        {
            return $"{MiniGameBundleId}/minigame_content.object";
        }

        public string ResolveMiniGameMilestoneViewPath()
        {
            return $"{MiniGameBundleId}/milestone.object";
        }

        public string ResolveMiniGameProgressBarMilestoneViewPath()
        {
            return $"{MiniGameBundleId}/milestone_progress.object";
        }

        public string ResolvePreRoundWidgetViewPath()
        {
            return $"{PreRoundBundleId}/progress_bar#.object";
        }

        public string ResolvePreRoundWidgetMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/milestone_progress.object";
        }

        public string ResolveBingoAnimationViewPath(int modeIndex)
        {
            // modeIndex is inserted as given with no range check, so mode 2 gives
            // ".../win_animation_2#.object" in the main bundle.
            return $"{MainBundleId}/win_animation_{modeIndex}#.object";
        }

        public string ResolveRoundFeatureBarViewPath()
        {
            return $"{MainBundleId}/round_progress#.object";
        }

        public string ResolveBingoAnimationFlyItemViewPath(int modeIndex)
        {
            return $"{MainBundleId}/item_fly_{modeIndex}#.object";
        }

        public string ResolveSummaryMilestonesRewardsViewPath()
        {
            return $"{SummaryBundleId}/summary_milestones_rewards.object";
        }

        public string ResolveSummaryGrandMilestoneRewardsViewPath()
        {
            return $"{SummaryBundleId}/summary_grand_rewards.object";
        }

        public string ResolvePreRoundMaximizedWidgetViewPath()
        {
            return $"{PreRoundBundleId}/pre_round_widget_maximized_popup#.object";
        }

        public string ResolvePreRoundMaximizedWidgetMilestoneViewPath()
        {
            return $"{PreRoundBundleId}/milestone.object";
        }

        public string ResolveBffModeSelectionViewPath()
        {
            return $"{PreRoundBundleId}/bff_over#.object";
        }
    }
}
