/*
 * Contract returning asset paths for the buy-cards indicator and its holder, the start mini-game
 * badge and its container, and the pre-round top widget.
 */
namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal interface IHiddenObjectsPathResolver
    {
        string GetBuyCardsIndicatorPath();
        string GetBuyCardsIndicatorHolderPath();

        string GetStartMiniGameBadgeViewPath();

        string GetStartMiniGameBadgeContainerViewPath();

        string GetPreRoundTopWidgetPath();
    }
}
