/*
 * Supplies the asset path strings for each PlainTrail view and for its config, plus the ids of
 * optional bundles, so callers get each location from here instead of hard-coding it. The bingo
 * animation and its fly item paths take a mode index, so they can differ per mode.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PlainTrail.Common
{
    internal interface IPlainTrailPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string ResolveConfigPath();
        string ResolveMiniGameSceneViewPath();
        string ResolveMiniGameContentViewPath();
        string ResolveMiniGameMilestoneViewPath();
        string ResolveMiniGameProgressBarMilestoneViewPath();
        string ResolvePreRoundWidgetViewPath();
        string ResolvePreRoundWidgetMilestoneViewPath();
        string ResolveBingoAnimationViewPath(int modeIndex);
        string ResolveRoundFeatureBarViewPath();
        string ResolveBingoAnimationFlyItemViewPath(int modeIndex);
        string ResolveSummaryMilestonesRewardsViewPath();
        string ResolveSummaryGrandMilestoneRewardsViewPath();
        string ResolvePreRoundMaximizedWidgetViewPath();
        string ResolvePreRoundMaximizedWidgetMilestoneViewPath();
        string ResolveBffModeSelectionViewPath();
    }
}
