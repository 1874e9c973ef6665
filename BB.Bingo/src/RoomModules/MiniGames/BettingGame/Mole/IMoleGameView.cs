using BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Mole
{
    /// <summary>
    /// The mole betting game's view; MiniGamesModule makes it a BettingGameViewBase.
    /// </summary>
    public interface IMoleGameView : IBettingGameView
    {
    }
}
