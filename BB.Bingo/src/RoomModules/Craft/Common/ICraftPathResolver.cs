/*
 * Returns string paths for the buy-cards indicator and its holder, and for the start mini-game
 * badge and its container.
 */
namespace BB.Bingo.RoomModules.Craft.Common
{
	internal interface ICraftPathResolver
	{
		string GetBuyCardsIndicatorPath();
		string GetBuyCardsIndicatorHolderPath();
		string GetStartMiniGameBadgeViewPath();
		string GetStartMiniGameBadgeContainerViewPath();
	}
}
