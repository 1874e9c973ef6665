/*
 * Resolves content paths for the views the module loads, plus the config path and the ids of
 * optional bundles. Some methods receive a tierNumber or a modeIndex, so the returned path can
 * differ per tier or per mode. The parameterless ones resolve a single path each.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal interface IWomenSoccerPathResolver
    {
        /// <summary>
        /// Returns ids rather than a path, as a read-only collection.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string ResolveConfigPath();

        string ResolveMiniGameSceneViewPath();
        string ResolveMiniGameTierViewPath(int tierNumber);
        string ResolveMiniGameBallViewPath(int tierNumber);
        string ResolveMiniGameMilestoneViewPath(int tierNumber);
        string ResolvePreRoundProgressWidgetViewPath();
        string ResolvePreRoundSideWidgetViewPath();
        string ResolveRoundFeatureBarViewPath();
        /// <summary>
        /// The bingo animation paths take a modeIndex, not a tier number, matching the modeIndex
        /// that the views factory's bingo animation creators receive.
        /// </summary>
        string ResolveBingoAnimationFlyItemViewPath(int modeIndex);
        string ResolveBingoAnimationViewPath(int modeIndex);
        string ResolveGoalGatesTargetSeparatorViewPath(int tierNumber);
        string ResolveGoalGatesTargetValueViewPath(int tierNumber);
        string ResolveGoalkeeperViewPath(int tierNumber);
        string ResolveGoalGatesFlyTargetValueViewPath(int tierNumber);
        string ResolveWinPopupViewPath(int tierNumber);
        string ResolveMiniGameDisconnectionPopupViewPath();
        string ResolveMiniGameSummaryPopupViewPath();
        string ResolveTutorialPopupViewPath();
        string ResolveSummaryProgressViewPath();
        string ResolveSummaryMilestonesRewardsViewPath();
        string ResolveSummaryGrandMilestoneRewardsViewPath();
        string ResolvePreRoundModeSelectionItemViewPath();
        string ResolveModeSelectionViewPath();
        string ResolvePreRoundMaximizedWidgetViewPath(int tierNumber);
        string ResolvePreRoundMaximizedWidgetMilestoneViewPath(int tierNumber);
        string ResolvePreRoundMaximizedWidgetProgressMilestoneViewPath(int tierNumber);
        string ResolvePreRoundBffWidgetViewPath();
        string ResolvePreRoundBffWidgetContainerViewPath();
    }
}
