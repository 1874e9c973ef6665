namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    /// <summary>
    /// The jackpot's milestone item: the plain milestone item's states.
    /// </summary>
    internal interface IJackpotItemView : IMilestoneItemView
    {
    }
}
