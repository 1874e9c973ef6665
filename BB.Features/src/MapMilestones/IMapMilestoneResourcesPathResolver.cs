/*
 * Resolves resource paths, as strings, for the milestone overlay, info pages, popups, progress
 * pieces, objective views, reward views and fly reward views.
 */
namespace BB.Features.MapMilestones
{
	public interface IMapMilestoneResourcesPathResolver
    {
        string GetOverlayViewPath();
        /// <summary>
        /// The only getter that takes an argument is this one, which takes the integer city id;
        /// every other path getter is parameterless.
        /// </summary>
        string GetBingoCityTitlePath(int cityId);
        string GetMapMilestoneInfoPagePath();
        string GetMapMilestoneInfoScreenPopupPath();
        string GetMapMilestoneLockedPopupPath();
        string GetMapMilestoneGrandPrizeLineViewPath();
        string GetCityStarsProgressTemplateViewPath();
        string GetCityStarsProgressSeparatorViewPath();
        string GetComingSoonTemplateViewPath();
        string GetMapMilestoneProgressSeparatorViewPath();
        string GetMapMilestoneObjectiveViewPath();
        string GetMapMilestoneRewardViewPath();
        string GetMapMilestoneGrandRewardViewPath();
        string GetGroupedRewardsObjectiveTooltipPath();
        string GetMapMilestoneDailyBonusPanelViewPath();
        string GetMapMilestoneObjectiveFlyRewardViewPath();
        string GetWelcomePopupPath();
        string GetRulesPopupPath();
        string GetStarGainedPopupPath();
        /// <summary>
        /// This is a property rather than a path getter.
        /// </summary>
        string RoomTutorialBundleId { get; }
	}
}
