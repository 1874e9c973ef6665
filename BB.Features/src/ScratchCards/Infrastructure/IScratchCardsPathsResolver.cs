/*
 * Resolves resource paths for the scratch-card views, popups, loot tables, sounds and config, and
 * every method is keyed by a theme id. A few methods take a second argument that picks a variant
 * of the path: a mini-game index, an isSmall flag or a grand-prize flag. Each method returns a
 * plain string, with no success flag to check.
 */
namespace BB.Features.ScratchCards.Infrastructure;

public interface IScratchCardsPathsResolver
{
    string GetFeaturedDockIconPath(int themeId);
    string GetFeaturedDockIconFaceliftPath(int themeId);
    string GetRewardIconPath(int themeId);
    string GetCollectItemPopupPath(int themeId);
    string GetMainPopupPath(int themeId);
    string GetLootTablePath(int themeId);
    string GetLootTableRewardContainerPath(int themeId);
    string GetMiniGameViewPath(int themeId, int index);
    string GetScratchTileRewardPath(int themeId);
    string GetSubGameRewardPath(int themeId, bool isSmall);
    string GetSubGameSummaryViewPath(int themeId);
    string GetSubGameSummaryItemViewPath(int themeId);
    string GetSubGameAdditionalRewardsViewPath(int themeId, bool isSmall);
    string GetInfoPath(int themeId);
    string GetProgressMapPopupPath(int themeId);
    /// <summary>
    /// isGrandPrize defaults to false, so a caller that leaves it out gets the path for the
    /// non-grand-prize milestone item.
    /// </summary>
    string GetMilestoneItemViewPath(int themeId, bool isGrandPrize = false);
    string GetMilestoneItemDashboardViewPath(int themeId);
    string GetMilestoneProgressViewPath(int themeId);
    string GetMilestoneProgressDashboardViewPath(int themeId);
    string GetMilestoneProgressDashboardAnimationViewPath(int themeId);
    string GetWinViewPath(int themeId);
    string GetRoundPrizePopupPath(int themeId);
    string GetNotEnoughPointsToolTipPath(int themeId);
    string GetSoundsViewPath(int themeId);
    string GetConfigPath(int themeId);
}
