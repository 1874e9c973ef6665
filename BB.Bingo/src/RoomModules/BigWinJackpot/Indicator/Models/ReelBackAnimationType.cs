namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models
{
    /// <summary>
    /// Where a reel rolls back to.
    /// </summary>
    enum ReelBackAnimationType
    {
        ToPreviousValue,
        ToEmptyNode,
        // BigWinJackpotIndicatorView reads the older name
        DecreasingDigits = ToPreviousValue
    }
}
