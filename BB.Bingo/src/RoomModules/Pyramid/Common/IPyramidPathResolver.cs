/*
 * Supplies asset paths for the Pyramid mini-game, feature bar, summary views and config.
 */
namespace BB.Bingo.RoomModules.Pyramid.Common
{
    public interface IPyramidPathResolver
    {
        string ResolveMiniGameViewPath();
        string ResolveFeatureBarPath();
        string ResolveProgressSummaryView();
        string ResolveWinSummaryView();
        string ResolveConfigPath();
    }
}
