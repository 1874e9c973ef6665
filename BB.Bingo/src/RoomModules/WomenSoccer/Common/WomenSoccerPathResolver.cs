/*
 * Builds the asset paths for the women soccer mod from the skin name held by the info provider.
 * Each bundle id is a path prefix that is computed the first time it is read and then cached in
 * its field. The Resolve methods append a file name to one of these prefixes, inserting a tier
 * number or mode index where one is given. Paths must first be requested only after the info
 * provider holds an info model, because reading SkinName before then throws. A later change of
 * skin does not reach ids that are already cached.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal class WomenSoccerPathResolver : IWomenSoccerPathResolver, IModSoundPathResolver
    {
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;

        /// <summary>
        /// Each of these fields stays null until its property is first read, and nothing resets it
        /// afterwards.
        /// </summary>
        private string _mainBundleId;
        private string _configBundleId;
        private string _miniGameBundleId;
        private string _miniGameExtraBundleId;
        private string _preRoundBundleId;
        private string _popupsBundleId;
        private string _summaryBundleId;

        public WomenSoccerPathResolver(IWomenSoccerInfoProvider womenSoccerInfoProvider)
        {
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
        }

        /// <summary>
        /// For a skin named "x" this gives "dynamic/features/bingo_modules/feature_mods/x". The
        /// other bundles sit under "x_external/", for example "x_external/config".
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}");

        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/config");

        private string MiniGameBundleId => _miniGameBundleId ?? (_miniGameBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/minigame");

        private string MiniGameExtraBundleId => _miniGameExtraBundleId ?? (_miniGameExtraBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/minigame_extra");

        private string PreRoundBundleId => _preRoundBundleId ?? (_preRoundBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/pre_round_elements");

        private string PopupsBundleId => _popupsBundleId ?? (_popupsBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/popups");

        private string SummaryBundleId => _summaryBundleId ?? (_summaryBundleId = $"dynamic/features/bingo_modules/feature_mods/{_womenSoccerInfoProvider.SkinName}_external/summary");

        /// <summary>
        /// Only the WomenSoccer modifier gets a path, a single sounds.object in the main bundle.
        /// For any other modifier the method returns false and sets paths to null.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths)
        {
            if (mod == BingoModifiers.WomenSoccer)
            {
                paths = new[] { $"{MainBundleId}/sounds.object" };
                return true;
            }
            paths = null;
            return false;
        }

        /// <summary>
        /// The mini-game extra bundle, which holds the goalkeeper views, is in this list.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[]
        {
            MainBundleId, ConfigBundleId, MiniGameBundleId, MiniGameExtraBundleId, PreRoundBundleId, PopupsBundleId, SummaryBundleId
        };

        /// <summary>
        /// For skin "x" this resolves to ".../feature_mods/x_external/config/config.json".
        /// </summary>
        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

        public string ResolveMiniGameSceneViewPath() => $"{MiniGameBundleId}/scene.object";
        /// <summary>
        /// The tier number is inserted as given, with no range check, so tier 2 gives
        /// ".../minigame/tier_2.object".
        /// </summary>
        public string ResolveMiniGameTierViewPath(int tierNumber) => $"{MiniGameBundleId}/tier_{tierNumber}.object";
        public string ResolveMiniGameBallViewPath(int tierNumber) => $"{MiniGameBundleId}/ball_{tierNumber}.object";
        public string ResolveMiniGameMilestoneViewPath(int tierNumber) => $"{MiniGameBundleId}/milestone_progress_{tierNumber}.object";

        /// <summary>
        /// The '#' and '@' characters are kept literally in the file names.
        /// </summary>
        public string ResolvePreRoundProgressWidgetViewPath() => $"{PreRoundBundleId}/progress_bar#.object";
        public string ResolvePreRoundSideWidgetViewPath() => $"{PreRoundBundleId}/pre_round_widget#@.object";

        public string ResolveRoundFeatureBarViewPath() => $"{MainBundleId}/round_progress#.object";

        /// <summary>
        /// The mode index goes in unchanged, so index 1 gives
        /// ".../feature_mods/x/item_fly_1#.object".
        /// </summary>
        public string ResolveBingoAnimationFlyItemViewPath(int modeIndex) =>
            $"{MainBundleId}/item_fly_{modeIndex}#.object";

        public string ResolveBingoAnimationViewPath(int modeIndex) =>
            $"{MainBundleId}/win_animation_{modeIndex}#.object";

        public string ResolveGoalGatesTargetSeparatorViewPath(int tierNumber) => $"{MiniGameBundleId}/separator_{tierNumber}.object";
        public string ResolveGoalGatesTargetValueViewPath(int tierNumber) => $"{MiniGameBundleId}/sector_text_{tierNumber}.object";
        /// <summary>
        /// Only the goalkeeper views come from the extra mini-game bundle, in a character
        /// subfolder. Tier 3 gives ".../minigame_extra/character/character3.object".
        /// </summary>
        public string ResolveGoalkeeperViewPath(int tierNumber) => $"{MiniGameExtraBundleId}/character/character{tierNumber}.object";
        public string ResolveGoalGatesFlyTargetValueViewPath(int tierNumber) => $"{MiniGameBundleId}/fly_sector_text_{tierNumber}.object";

        public string ResolveWinPopupViewPath(int tierNumber) => $"{PopupsBundleId}/win_popup_{tierNumber}.object";

        public string ResolveMiniGameDisconnectionPopupViewPath() => $"{PopupsBundleId}/disconnection_popup.object";

        public string ResolveTutorialPopupViewPath() => $"{PopupsBundleId}/tutorial_popup.object";
        public string ResolveSummaryProgressViewPath() => $"{SummaryBundleId}/summary_progress.object";
        public string ResolveSummaryMilestonesRewardsViewPath() =>
            $"{SummaryBundleId}/summary_milestones_rewards.object";

        public string ResolveSummaryGrandMilestoneRewardsViewPath() =>
            $"{SummaryBundleId}/summary_grand_rewards.object";

        public string ResolvePreRoundModeSelectionItemViewPath() => $"{PreRoundBundleId}/fly_item.object";

        /// <summary>
        /// This path is identical to the one ResolvePreRoundBffWidgetContainerViewPath returns.
        /// </summary>
        public string ResolveModeSelectionViewPath() => $"{PreRoundBundleId}/bff_over#.object";

        public string ResolvePreRoundMaximizedWidgetViewPath(int tierNumber) => $"{PreRoundBundleId}/pre_round_widget_maximized_{tierNumber}#.object";

        public string ResolvePreRoundMaximizedWidgetMilestoneViewPath(int tierNumber) => $"{PreRoundBundleId}/milestone_{tierNumber}.object";

        /// <summary>
        /// The file name matches the one ResolveMiniGameMilestoneViewPath uses, but this one
        /// resolves inside the pre-round bundle and not the mini-game bundle.
        /// </summary>
        public string ResolvePreRoundMaximizedWidgetProgressMilestoneViewPath(int tierNumber) => $"{PreRoundBundleId}/milestone_progress_{tierNumber}.object";

        /// <summary>
        /// The summary popup comes from the popups bundle, while the summary progress and reward
        /// views come from the separate summary bundle.
        /// </summary>
        public string ResolveMiniGameSummaryPopupViewPath() => $"{PopupsBundleId}/summary_popup.object";
        public string ResolvePreRoundBffWidgetViewPath() => $"{PreRoundBundleId}/minigame_btn#.object";
        public string ResolvePreRoundBffWidgetContainerViewPath() => $"{PreRoundBundleId}/bff_over#.object";
    }
}
