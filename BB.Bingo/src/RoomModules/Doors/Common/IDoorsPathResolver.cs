/*
 * Supplies asset path strings for the Doors views: the mini-game and its worlds, multipliers, the
 * buy-card indicator and its holder, summary parts, bubble click, both progress bars and the
 * reward container state. Only the world path takes an input, the world number.
 */
namespace BB.Bingo.RoomModules.Doors.Common
{
    public interface IDoorsPathResolver
    {
        string ResolveMiniGameViewPath();
        string ResolveMiniGameWorldViewPath(int worldNumber);
        string ResolveMiniGameMiltiplierViewPath();
        string ResolveBuyCardIndicatorPath();
        string ResolveBuyCardIndicatorHolderPath();
        string ResolveSummaryProgressViewPath();
        string ResolveSummaryWinViewPath();
        string ResolveBubbleClickPath();
        string ResolvePreRoundProgressBarPath();
        string ResolveRoundProgressBarPath();
        string ResolveRewardContainerStateViewPath();
    }
}
