/*
 * Resolves content paths for the Thanksgiving views: config, mini game, pre-round widgets and
 * popups, round feature bar, bingo animation, summary and wheel sector indicator. Most take no
 * arguments. The bingo animation, its fly item and the round feature bar content vary by mode
 * index, and the wheel sector indicator varies by indicator type.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    internal interface IThanksgivingPathResolver
    {
        string ResolveConfigPath();
        string ResolveMiniGameViewPath();
        string ResolveMiniGameContentViewPath();
        string ResolveMiniGameMilestoneViewPath();
        string ResolveMiniGameWheelFlyingCornsViewPath();
        string ResolveMiniGameBoostFlyingCornsViewPath();
        string ResolvePreRoundMilestoneViewPath();
        string ResolveMidgetMilestoneViewPath();
        string ResolveMiniGameCharacterFollowerViewPath();
        string ResolvePreRoundCharacterFollowerViewPath();
        string ResolveMiniGameSmallExplosionPath();
        string ResolveMiniGameBigExplosionPath();
        string ResolvePreRoundModesWidgetViewPath();
        string ResolvePreRoundProgressWidgetViewPath();
        string ResolvePreRoundWidgetMaximizedPopupViewPath();
        string ResolvePreRoundWidgetMaximizedContentViewPath();
        string ResolvePreRoundProgressWidgetMilestoneViewPath();
        string ResolveRoundFeatureBarViewPath();
        string ResolveBingoAnimationFlyItemViewPath(int modeIndex);
        string ResolveBingoAnimationViewPath(int modeIndex);
        string ResolveRoundFeatureBarContentViewPath(int modeIndex);
        string ResolveSummaryProgressViewPath();
        string ResolveSummaryRewardBoxViewPath();
        string ResolveSummaryGrandRewardsViewPath();
        string ResolveSummaryRowRewardViewPath();
        string ResolveSummaryRowAdditionalRewardViewPath();
        /// <summary>
        /// The indicator type selects which sector indicator path is returned.
        /// </summary>
        string ResolveWheelSectorIndicatorViewPath(int indicatorType);
        string ResolvePreRoundBffOverEvmViewPath();
        string ResolvePreRoundMaximizedPopupEvmViewPath();
    }
}
