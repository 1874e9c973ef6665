/*
 * Maps a finished game's result to the navigation that follows it.
 */
using BB.App.Games;

namespace BB.App.Hud
{
    public interface IGameResultWorkflowManager
    {
        GameResultNavigation GetGameResultNavigation(GameResultBase gameResult);
    }
}
