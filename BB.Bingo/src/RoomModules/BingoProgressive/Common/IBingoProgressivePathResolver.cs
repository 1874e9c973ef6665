/*
 * Returns content path strings for this feature's views, slides and configs. Most calls take no
 * arguments, while the slide, fly item and bingo animation paths vary with the slide index, mode
 * and promo flag.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal interface IBingoProgressivePathResolver
    {
        string ResolveBcsProgressWidgetPath();
        string ResolveBcsProgressWidgetHolderPath();
        string ResolveProgressWidgetMilestoneViewPath();
        string ResolveProgressWidgetMilestoneItemViewPath();
        string ResolveProgressWidgetMilestoneExpandedViewPath();
        string ResolveProgressWidgetMilestoneExpandedItemViewPath();
        string ResolveProgressWidgetJackpotItemViewPath();
        string ResolveProgressWidgetJackpotExpandedItemViewPath();
        string ResolveMilestoneProgressCharacterViewPath();
        /// <summary>
        /// The path depends on the slide index, so each slide is resolved separately.
        /// </summary>
        string ResolveBcsProgressSlidePath(int slideIndex);
        string ResolveBcsProgressSlideConfigPath();
        string ResolvePreRoundUpgradeWidgetPath();
        string ResolvePreRoundUpgradeWidgetSoundsScenePath();
        string ResolveRoundProgressBarViewPath();
        /// <summary>
        /// The fly item path varies with both the mode and whether the promo variant is wanted.
        /// </summary>
        string ResolveFlyItemView(int mode, bool withPromo);
        string ResolveBingoAnimationView(int mode);
        string ResolveSummaryView();
        string ResolveSummaryJackpotItemViewPath();
        string ResolveSummaryMilestoneItemView();
        string ResolveBingoAnimationConfigPath();
        string ResolveBcsProgressPreRoundElementsConfigPath();
        string ResolveRoadProgressViewPath();
    }
}
