namespace BB.Features.Communication.EndRound
{
    public enum RoundResultType
    {
        Reward,
        Refund,
        RoundReport,
        // The older name ProcessPendingRewardsCommand reads for a pending round that is not a refund.
        Result = RoundReport,
    }
}
