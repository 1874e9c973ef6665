namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views
{
    /// <summary>
    /// The trivia summary's milestone prize.
    /// </summary>
    internal interface ITriviaModMilestoneRewardSummaryView : ITriviaModSummaryRewardView
    {
    }
}
