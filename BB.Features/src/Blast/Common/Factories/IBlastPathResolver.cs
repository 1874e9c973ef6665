/*
 * Builds resource paths and identifiers for the Blast feature's views, configs and tutorial
 * bundle. Nearly every method is keyed by theme name. The continue-play and not-eligible views
 * take an int theme id instead, and the Blast item view also takes a board id, so its path can
 * vary by board.
 */
using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Blast.Common.Factories
{
    internal interface IBlastPathResolver
    {
        string ResolveRulesPageViewPath(string themeName);
        string ResolveTutorialBundleId(string themeName);
        string ResolveFeaturedDockIconViewPath(string themeName);
        string ResolveFeaturedDockIconFaceliftViewPath(string themeName);
        string ResolveMinigameViewPath(string themeName);
        string ResolveRewardWinViewPath(string themeName);
        string ResolveItemViewPath(string themeName);
        
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        string ResolveBlastItemViewPath(string themeName, int boardId);
        
        string ResolveExtraPickItemViewPath(string themeName);
        string ResolveDaubItemViewPath(string themeName);
        string ResolveTutorialConfigPath(string themeName);
        string ResolveMinigameConfigPath(string themeName);
        string ResolveRoundWinViewPath(string themeName);
        /// <summary>
        /// Keyed by int theme id, like ResolveNotEligibleViewPath, so a caller that holds only a
        /// theme name cannot use these two.
        /// </summary>
        string ResolveContinuePlayViewPath(int themeId);
        string ResolveNotEligibleViewPath(int themeId);
        string ResolveLevelWinViewPath(string themeName);
        string ResolveTutorialViewPath(string themeName);
        string ResolveRewardFlyContainerViewPath(string themeName);
        string ResolveRewardContainerViewPath(string themeName);
        string ResolveBoardsConfigPath(string themeName);

        /// <summary>
        /// Despite the Get prefix, these two are path lookups by theme name like the Resolve
        /// methods.
        /// </summary>
        string GetMilestonePath(string themeName);
        string GetProgressPassPopupViewPath(string themeName);
    }
}
