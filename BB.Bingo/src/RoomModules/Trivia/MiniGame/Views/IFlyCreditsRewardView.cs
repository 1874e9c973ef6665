namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    /// <summary>
    /// The credits reward flying out of the trivia mini-game.
    /// </summary>
    internal interface IFlyCreditsRewardView : ITriviaFlyRewardView
    {
    }
}
