/*
 * Resolves asset paths as strings for each Gems cards view: badges, round progress bar, start
 * badge, mini-game, loot table, tiles, summary, rewards and win view. Only
 * ResolveMinigameRewardsViewPath takes an argument, a flag for the small variant.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common
{
    public interface IGemsCardsPathResolver
    {
        string ResolveBadgeViewPath();
        string ResolveBuyCardGemsIndicatorBadgePath();
        string ResolveBuyCardGemsIndicatorBadgeHolderPath();
        string ResolveRoundProgressBarViewPath();
        string ResolveStartBadgeViewPath();
        string ResolveStartBadgeContainerViewPath();
        string ResolveMiniGamePath();
        string ResolveLootTablePath();
        string ResolveTilesViewPath();
        string ResolveMinigameSummaryViewPath();
        string ResolveMinigameSummaryItemViewPath();
        string ResolveMinigameRewardsViewPath(bool isSmall);
        string ResolveLootTableRewardsContainerPath();
        string ResolveWinViewPath();
    }
}
