using BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Monkey
{
    /// <summary>
    /// The monkey betting game's view; MiniGamesModule makes it a BettingGameViewBase.
    /// </summary>
    public interface IMonkeyGameView : IBettingGameView
    {
    }
}
