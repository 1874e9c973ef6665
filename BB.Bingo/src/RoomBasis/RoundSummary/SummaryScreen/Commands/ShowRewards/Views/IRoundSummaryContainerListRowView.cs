namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    /// <summary>
    /// A rewards list row for a container reward (a chest): the reward's view without an amount.
    /// </summary>
    internal interface IRoundSummaryContainerListRowView : IRoundSummaryRewardsListRowView
    {
    }
}
