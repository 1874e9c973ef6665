/*
 * Resolves content path strings for the obstacle trail views, sounds and config, and also returns
 * a collection of optional bundle ids. Pre-round paths take no argument except the maximized
 * obstacle number and background tier. Most mini-game paths are keyed by tier id, and some also
 * take an int type.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailPathResolver
    {
        /// <summary>
        /// Returned as a read-only collection, so callers enumerate the ids but cannot change them.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();

        // Pre Round Progress views
        string ResolvePreRoundProgressViewPath();
        string ResolvePreRoundMaximizedProgressWidgetViewPath();
        string ResolvePreRoundMaximizedStartViewPath();
        string ResolvePreRoundMaximizedFinishViewPath();
        string ResolvePreRoundMaximizedObstacleViewPath(int number);
        string ResolvePreRoundMaximizedCharacterViewPath();
        string ResolvePreRoundMaximizedBackgroundViewPath(int tier);
        string ResolvePreRoundProgressMinimizedToolViewPath();
        string ResolvePreRoundProgressMinimizedCharacterViewPath();
        string ResolvePreRoundChangeModeAnimationViewPath();

        // MiniGame views
        string ResolveMiniGameViewPath();
        /// <summary>
        /// The tierId and type pair also selects paths in ResolveMapPartViewPath and
        /// ResolveObstacleViewPath.
        /// </summary>
        string ResolveMapCharacterViewPath(int tierId, int type);
        string ResolveTierContentViewPath(int tierId);
        string ResolveMapPartStartViewPath(int tierId);
        string ResolveMapPartEndViewPath(int tierId);
        string ResolveMapPartViewPath(int tierId, int type);
        /// <summary>
        /// The only member here that returns a config path rather than a view or sound path.
        /// </summary>
        string ResolveConfigPath();
        string ResolveObstacleViewPath(int tierId, int type);
        string ResolveTutorialPopupViewPath();
        string ResolveTransitionPopupViewPath(int tierId);
        string ResolveInventoryPopupViewPath();
        /// <summary>
        /// Keyed by a mode index rather than a tier; the views factory's
        /// CreateBingoAnimationViewAsync likewise takes a mode int.
        /// </summary>
        string ResolveBingoAnimationViewPath(int modeIndex);
        string ResolveProgressBarObstacleViewPath();
        string ResolveToolViewPath();
        string ResolveFlyToolViewPath();
        string ResolveRoundFeatureBarViewPath();
        string ResolveBingoFlyItemViewPath();
        string ResolveObstacleRewardViewPath(int tierId);
        string ResolveMilestoneRewardViewPath(int tierId);
        string ResolveFinalRewardViewPath(int tierId);
        string ResolveSummaryCollectedToolsViewPath();
        string ResolveSummaryObstacleRewardsViewPath();
        string ResolveSummaryLevelRewardsViewPath();
        string ResolveMinigameWinTransitionPopupViewPath();
        string ResolveBackgroundViewPath(int tierId);
        /// <summary>
        /// Unlike the other resolvers, this returns several paths at once, as an array.
        /// </summary>
        string[] ResolveSoundsPaths();
    }
}
