namespace BB.Bingo.RoomModules.Bee.Common
{
	/// <summary>
	/// Bee module path resolver interface.
	/// </summary>
	internal interface IBeePathResolver
	{
		/// <summary>
		/// Resolves config path.
		/// </summary>
		/// <returns></returns>
		string ResolveConfigPath();

		/// <summary>
		/// Resolves pre round widget view path.
		/// </summary>
		/// <returns></returns>
		string ResolvePreRoundWidgetViewPath();

		/// <summary>
		/// Resolves map view path.
		/// </summary>
		/// <returns></returns>
		string ResolveMapViewPath();

		/// <summary>
		/// Resolves mini game view path.
		/// </summary>
		/// <returns></returns>
		string ResolveMiniGameViewPath();

		/// <summary>
		/// Resolves round feature bar content view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRoundFeatureBarContentViewPath(int modeIndex);

		/// <summary>
		/// Resolves round feature bar view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRoundFeatureBarViewPath();

		/// <summary>
		/// Resolves win state view path.
		/// </summary>
		/// <returns></returns>
		string ResolveWinStateViewPath();

		/// <summary>
		/// Resolves try again popup view path.
		/// </summary>
		/// <returns></returns>
		string ResolveTryAgainPopupViewPath();

		/// <summary>
		/// Resolves reward container view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRewardContainerViewPath();

		/// <summary>
		/// Resolves staged chest container view path.
		/// </summary>
		/// <returns></returns>
		string ResolveStagedChestContainerViewPath();

		/// <summary>
		/// Resolves progress state view path.
		/// </summary>
		/// <returns></returns>
		string ResolveProgressStateViewPath();

		/// <summary>
		/// Resolves reward explosion state view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRewardExplosionStateViewPath();

		/// <summary>
		/// Resolves bingo animation view path.
		/// </summary>
		/// <returns></returns>
		string ResolveBingoAnimationViewPath(int modeIndex);

		/// <summary>
		/// Resolves lives replenishment view path.
		/// </summary>
		/// <returns></returns>
		string ResolveLivesReplenishmentViewPath(int livesCount);

		/// <summary>
		/// Resolves fly item view path.
		/// </summary>
		/// <param name="modeIndex"></param>
		/// <returns></returns>
		string ResolveFlyItemViewPath(int modeIndex);

		/// <summary>
		/// Resolves purchase popup view path.
		/// </summary>
		/// <returns></returns>
		string ResolvePurchasePopupViewPath();

		/// <summary>
		/// Resolves reward containers state view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRewardContainersStateViewPath();

		/// <summary>
		/// Resolves page view path.
		/// </summary>
		/// <returns></returns>
		string ResolvePageViewPath();

		/// <summary>
		/// Resolves regular milestone view path.
		/// </summary>
		/// <returns></returns>
		string ResolveRegularMilestoneViewPath();

		/// <summary>
		/// Resolves additional milestone view path.
		/// </summary>
		/// <returns></returns>
		string ResolveAdditionalMilestoneViewPath();

		/// <summary>
		/// Resolves additional milestone reward view path.
		/// </summary>
		/// <returns></returns>
		string ResolveAdditionalRewardViewPath();

		/// <summary>
		/// Resolves final milestone view path.
		/// </summary>
		/// <returns></returns>
		string ResolveFinalMilestoneViewPath();

		/// <summary>
		/// Resolves inactive mode character path.
		/// </summary>
		/// <returns></returns>
		string ResolveInactiveModeCharacterViewPath();

		/// <summary>
		/// Resolves inactive mode regular milestone path.
		/// </summary>
		/// <returns></returns>
		string ResolveInactiveModeRegularMilestoneViewPath();

		/// <summary>
		/// Resolves inactive mode final milestone path.
		/// </summary>
		/// <returns></returns>
		string ResolveInactiveModeFinalMilestoneViewPath();

		/// <summary>
		/// Resolvers tutorial popup view path.
		/// </summary>
		/// <returns></returns>
		string ResolveTutorialPopupViewPath();
	}
}
