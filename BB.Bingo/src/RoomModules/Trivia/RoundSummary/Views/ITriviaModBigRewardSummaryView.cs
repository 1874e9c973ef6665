namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views
{
    /// <summary>
    /// The trivia summary's big mode prize.
    /// </summary>
    internal interface ITriviaModBigRewardSummaryView : ITriviaModSummaryRewardView
    {
    }
}
