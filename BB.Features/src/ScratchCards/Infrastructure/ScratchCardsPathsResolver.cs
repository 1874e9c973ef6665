
/*
 * Builds relative asset paths for a scratch-card theme's resources. Every method goes through
 * GetFeaturePackagePath, which yields dynamic/features/scratch_cards/themes/{themeId}/{package},
 * and then appends a file name. Most popups and views sit in the main package, while the dock
 * icons, reward icon, collect popup and rules page each have their own package. The class keeps no
 * state, so calls can come in any order and be repeated.
 */
namespace BB.Features.ScratchCards.Infrastructure {
	internal class ScratchCardsPathsResolver : IScratchCardsPathsResolver {
		public string GetFeaturedDockIconPath(int themeId) => GetFeaturePackagePath(themeId, "fd_icon") + "/scene.object";
		public string GetFeaturedDockIconFaceliftPath(int themeId) => GetFeaturePackagePath(themeId, "fd_icon_facelift") + "/scene.object";
		public string GetRewardIconPath(int themeId) => GetFeaturePackagePath(themeId, "reward_icon") + "/normal.object";
		public string GetCollectItemPopupPath(int themeId) => GetFeaturePackagePath(themeId, "collect_item") + "/scene.object";
		public string GetMainPopupPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/main.object";
		public string GetLootTablePath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/loot_table.object";
		public string GetLootTableRewardContainerPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/rewards_loot_table.object";
		/// <summary>
		/// The index goes into the file name unchanged, so themeId 7 and index 2 give
		/// dynamic/features/scratch_cards/themes/7/main/game_2.object. The index is not
		/// range-checked here.
		/// </summary>
		public string GetMiniGameViewPath(int themeId, int index) => $"{GetFeaturePackagePath(themeId, "main")}/game_{index}.object";
		public string GetScratchTileRewardPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/rewards.object";

		public string GetSubGameRewardPath(int themeId, bool isSmall) {
			// The large variant resolves to the same rewards.object file as
			// GetScratchTileRewardPath, so renaming that file affects both.
			var object_name = isSmall ? "heads.object" : "rewards.object";
			return GetFeaturePackagePath(themeId, "main") + "/" + object_name;
		}
		public string GetSubGameSummaryItemViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/rewards_summary.object";
		public string GetSubGameAdditionalRewardsViewPath(int themeId, bool isSmall) {
			// A true flag picks the plain summary name and a false flag picks the _big name.
			var object_name = isSmall ? "additional_rewards_summary.object" : "additional_rewards_summary_big.object";
			return GetFeaturePackagePath(themeId, "main") + "/" + object_name;
		}
		public string GetSubGameSummaryViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/summary.object";
		public string GetInfoPath(int themeId) => GetFeaturePackagePath(themeId, "rules_page") + "/scene.object";
		/// <summary>
		/// The flag defaults to the regular element, so callers that omit it never get the
		/// grand-prize object.
		/// </summary>
		public string GetMilestoneItemViewPath(int themeId, bool isGrandPrize = false) => isGrandPrize ? GetFeaturePackagePath(themeId, "main") + "/progression_element_grand_prize.object" : GetFeaturePackagePath(themeId, "main") + "/progression_element.object";
		public string GetMilestoneItemDashboardViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/progression_element_dashboard.object";
		public string GetMilestoneProgressViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/progression.object";
		public string GetMilestoneProgressDashboardViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/progression_dashboard.object";
		public string GetMilestoneProgressDashboardAnimationViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/progression_dashboard_anim.object";
		public string GetProgressMapPopupPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/progression_map.object";
		public string GetWinViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/big_win.object";
		public string GetRoundPrizePopupPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/round_completion.object";
		public string GetNotEnoughPointsToolTipPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/tooltip_game.object";
		public string GetSoundsViewPath(int themeId) => GetFeaturePackagePath(themeId, "main") + "/sounds.object";

		/// <summary>
		/// Uses the default main package and, unlike the view paths, points to a JSON file rather
		/// than a .object file.
		/// </summary>
		public string GetConfigPath(int themeId) => GetFeaturePackagePath(themeId) + "/config.json";

		/// <summary>
		/// Inserts themeId and package verbatim without validation, so a negative id yields a
		/// segment such as themes/-1.
		/// </summary>
		static string GetFeaturePackagePath(int themeId, string package = "main") => $"dynamic/features/scratch_cards/themes/{themeId}/{package}";
	}
}
