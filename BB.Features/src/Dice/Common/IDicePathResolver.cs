/*
 * Declares internal lookups from names to view and config path strings for the dice minigame. Most
 * take a theme name, and a few take board names or nothing. Every method returns a bare string, so
 * a caller has no separate success flag to check.
 */
using BB.Features.Dice.Adventure.Views.Dashboard;

namespace BB.Features.Dice.Common
{
    internal interface IDicePathResolver
    {
        /// <summary>
        /// Takes the current and next board names as well as the theme.
        /// </summary>
        string ResolveTransitionViewPath(string themeName, string currentBoardName, string nextBoardName);
        string ResolveItemViewPath(string themeName);
        string ResolveOutOfDiceTooltipPath(string themeName);
        string ResolveMinigameViewPath(string themeName);
        /// <summary>
        /// Keyed by board name rather than theme name, unlike most of its neighbours.
        /// </summary>
        string ResolveBoardViewPath(string boardName);
        string ResolveMeepleViewPath(string themeName);

        string ResolveThrowingDiceViewPath(string themeName);

        string ResolveDicePointsViewPath(string themeName);

        string ResolveDicePointsBigViewPath(string themeName);

        string ResolveTileRewardAnimationViewPath(string themeName);

        string ResolveDicePointsAnimationViewPath(string themeName);

        string ResolveDoubleDiceBoosterAnimationViewPath(string themeName);

        string ResolveMissionCompletePopupViewPath(string themeName);

        string ResolveIncreaseAdventureProgressFlyItemViewPath(string themeName);

        string ResolveDecreaseAdventureProgressFlyItemViewPath(string themeName);

        string ResolveEventCompletePopupViewPath(string themeName);

        string ResolveEventRecompletePopupViewPath(string themeName);

        string ResolveFeaturedDockIconViewPath(string themeName);

        string ResolveFeaturedDockIconFaceliftViewPath(string themeName);

        /// <summary>
        /// Takes an int goal id alongside the theme name.
        /// </summary>
        string ResolveGoalViewPath(string themeName, int goalId);

        string ResolveDashboardViewPath(string themeName);

        string ResolveDashboardGoalIconViewPath(string themeName);

        string ResolveThrowingExtraDiceView(string themeName);

        /// <summary>
        /// Also takes an AdventureDashboardMissionViewType, so Start, Middle and End can map to
        /// different paths.
        /// </summary>
        string ResolveDashboardMissionViewPath(string themeName, AdventureDashboardMissionViewType missionViewType);

        string ResolveRulesPopupViewPath(string themeName);

        string ResolveMapPopupViewPath(string themeName);

        string ResolveMinigameConfigPath(string themeName);

        /// <summary>
        /// The only lookup with no parameters, so it takes no theme.
        /// </summary>
        string ResolveDoubleDiceBoostPath();

        string ResolveSideMissionFlyRewardView(string themeName);

        string ResolveSurpriseBoxAnimationViewPath(string themeName);

        /// <summary>
        /// The teleport lookups take a board theme, and the view lookup takes a scene name as well.
        /// </summary>
        string ResolveTeleportMapViewPath(string boardTheme);

        string ResolveTeleportViewPath(string boardTheme, string sceneName);

        string ResolveNextMissionPopupViewPath(string themeName);

        string ResolveCompleteLapFlyItem(string themeName);

        string ResolveSideMissionRewardsPopupViewPath(string themeName);
    }
}
