/*
 * Declares string path lookups for the buy-cards indicator and its holder, the start mini-game
 * badge and its container, the item view, and the config.
 */
namespace BB.Bingo.RoomModules.Coloring.Common
{
	internal interface IColoringPathResolver
	{
		string ResolveBuyCardsIndicatorPath();
		string ResolveBuyCardsIndicatorHolderPath();
		string ResolveStartMiniGameBadgeViewPath();
		string ResolveStartMiniGameBadgeContainerViewPath();
		string ResolveItemViewPath();
		string ResolveConfigPath();
	}
}
