namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    /// <summary>
    /// Jackpot-win animation of the round summary (the jackpot reels, no reward icon).
    /// </summary>
    interface IBigWinJackpotWinAnimView : IBigWinWheelModAnimView
    {
    }
}
