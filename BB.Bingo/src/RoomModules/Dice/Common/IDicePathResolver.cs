/*
 * Resolves asset paths for the dice config, the pre-round and top widgets, the buy-cards indicator
 * and its holder, and the single and double flying dice views.
 */
namespace BB.Bingo.RoomModules.Dice.Common
{
    interface IDicePathResolver
    {
        string ResolveConfigPath();
        string ResolvePreRoundWidgetPath();
        string ResolveBuyCardsIndicatorPath();
        string ResolveBuyCardsIndicatorHolderPath();
        string ResolveDiceFlyingViewPath();
        string ResolveDoubleDiceFlyingViewPath();
        string ResolvePreRoundTopWidgetPath();
    }
}
