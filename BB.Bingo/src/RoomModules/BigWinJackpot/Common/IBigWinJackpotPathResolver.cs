/*
 * Resolves big-win jackpot asset paths: indicator, both overlays, win notification, indicator
 * config, info tooltip and sounds.
 */
namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    interface IBigWinJackpotPathResolver
    {
        string ResolveIndicatorViewPath();
        string ResolveIndicatorUnderCardsOverlayViewPath();
        string ResolveIndicatorOverCardsOverlayViewPath();
        string ResolveIndicatorWinNotificationViewPath();
        string ResolveIndicatorConfig();
        string ResolveInfoTooltipPath();
        string ResolveSoundsPath();
    }
}
