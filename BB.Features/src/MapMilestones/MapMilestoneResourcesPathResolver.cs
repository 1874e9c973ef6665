/*
 * Builds resource paths for the map milestone feature by joining a bundle path and an object file
 * name with a slash, as plain string concatenation with no lookup or check that the resource
 * exists. Most views share one info bundle, while the tutorial overlay uses the tutorial bundle id
 * and the city title is built from a city id. No state changes, so the getters may be called in
 * any order.
 */
namespace BB.Features.MapMilestones
{
	/// <summary>
	/// Each getter returns a new string on every call, and the class holds only constants, so one
	/// instance can serve any number of callers.
	/// </summary>
	internal class MapMilestoneResourcesPathResolver : IMapMilestoneResourcesPathResolver
	{
		/// <summary>
		/// All info-screen resources below live under this bundle path; the file names are appended
		/// after a slash.
		/// </summary>
		private const string MilestonesBundlePath = "dynamic/features/milestones/info";
		/// <summary>
		/// Each getter below joins one of these file names to the bundle path, e.g. the info page
		/// resolves to "dynamic/features/milestones/info/info_page.object".
		/// </summary>
		private const string InfoPage = "info_page.object";
		private const string InfoScreenPopup = "info_screen_popup.object";
		private const string LockedPopup = "locked_milestone_popup.object";
		private const string GrandPrizeLineView = "line_layout.object";
		private const string CityStarsProgressTemplate = "city_progress_template.object";
		private const string CityStarsProgressSeparator = "separator.object";
		private const string ComingSoonTemplate = "coming_soon_template.object";
		private const string ProgressSeparatorView = "progressbar_tick.object";
		private const string ObjectiveView = "progress_unit.object";
		private const string RewardView = "baloon_line.object";
		private const string GrandRewardView = "reward_grand_prize.object";
		private const string GroupedRewardsObjectiveTooltip = "bundle_expanded.object";
		private const string DailyBonusPanelView = "daily_bonus_logo.object";
		private const string ObjectiveFlyRewardView = "reward_icon_fly_out.object";

		/// <summary>
		/// The tutorial overlay lives in a separate bundle from the other milestone views.
		/// </summary>
		public string RoomTutorialBundleId => "dynamic/features/tutorial/milestones";

		/// <summary>
		/// The path is built from the RoomTutorialBundleId property, giving
		/// "dynamic/features/tutorial/milestones/tutorial_overlay.object", so changing that
		/// property also moves the overlay path.
		/// </summary>
		public string GetOverlayViewPath() => $"{RoomTutorialBundleId}/tutorial_overlay.object";

		/// <summary>
		/// The city title path comes from the city id, e.g. id 5 gives
		/// "dynamic/bingo/city_5/title/title.object".
		/// </summary>
		public string GetBingoCityTitlePath(int cityId) => $"dynamic/bingo/city_{cityId}/title/title.object";

		public string GetMapMilestoneInfoPagePath() => $"{MilestonesBundlePath}/{InfoPage}";

		public string GetMapMilestoneInfoScreenPopupPath() => $"{MilestonesBundlePath}/{InfoScreenPopup}";

		public string GetMapMilestoneLockedPopupPath() => $"{MilestonesBundlePath}/{LockedPopup}";

		public string GetMapMilestoneGrandPrizeLineViewPath() => $"{MilestonesBundlePath}/{GrandPrizeLineView}";

		/// <summary>
		/// Returns the progress bar tick object in the info bundle, which is a different file from
		/// the city stars separator returned two getters down.
		/// </summary>
		public string GetMapMilestoneProgressSeparatorViewPath() => $"{MilestonesBundlePath}/{ProgressSeparatorView}";

		public string GetCityStarsProgressTemplateViewPath() => $"{MilestonesBundlePath}/{CityStarsProgressTemplate}";

		public string GetCityStarsProgressSeparatorViewPath() => $"{MilestonesBundlePath}/{CityStarsProgressSeparator}";

		public string GetComingSoonTemplateViewPath() => $"{MilestonesBundlePath}/{ComingSoonTemplate}";

		public string GetMapMilestoneObjectiveViewPath() => $"{MilestonesBundlePath}/{ObjectiveView}";

		public string GetMapMilestoneRewardViewPath() => $"{MilestonesBundlePath}/{RewardView}";

		public string GetMapMilestoneGrandRewardViewPath() => $"{MilestonesBundlePath}/{GrandRewardView}";

		public string GetGroupedRewardsObjectiveTooltipPath() => $"{MilestonesBundlePath}/{GroupedRewardsObjectiveTooltip}";

		public string GetMapMilestoneDailyBonusPanelViewPath() => $"{MilestonesBundlePath}/{DailyBonusPanelView}";

		public string GetMapMilestoneObjectiveFlyRewardViewPath() => $"{MilestonesBundlePath}/{ObjectiveFlyRewardView}";

		/// <summary>
		/// These three popups write their file names inline instead of using constants, but they
		/// still resolve under the same info bundle path.
		/// </summary>
		public string GetWelcomePopupPath() => $"{MilestonesBundlePath}/welcome_popup.object";

		public string GetRulesPopupPath() => $"{MilestonesBundlePath}/rules_popup.object";

		public string GetStarGainedPopupPath() => $"{MilestonesBundlePath}/star_gained_popup.object";
	}
}
