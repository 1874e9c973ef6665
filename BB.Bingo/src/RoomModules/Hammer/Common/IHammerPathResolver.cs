/*
 * Resolves asset paths as strings for each Hammer view, with separate methods for regular and
 * promo small rewards in both normal and summary forms. No method takes arguments, so a variant is
 * chosen by calling its own method.
 */
namespace BB.Bingo.RoomModules.Hammer.Common
{
    public interface IHammerPathResolver
    {
        string ResolveEggBadgeViewPath();
        string ResolveProgressBarIncreasingAnimationViewPath();
        string ResolveSmallRewardViewPath();
        string ResolveSummarySmallRewardViewPath();
        string ResolvePromoSmallRewardViewPath();
        string ResolvePromoSummarySmallRewardViewPath();
        string ResolveMiniGamePath();
        string ResolveBuyCardFlamesIndicatorBadgePath();
        string ResolveBuyCardFlamesIndicatorBadgeHolderPath();
        string ResolveRoundProgressBarViewPath();
        string ResolveEggRewardSummaryViewPath();
        string ResolveSpecialBoxSummaryViewPath();
        string ResolveExternalRewardsContainerViewPath();
    }
}
