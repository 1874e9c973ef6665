namespace BB.Features.Communication.EndRound
{
    public enum RoundResultType
    {
        Reward,
        Refund,
        RoundReport
    }
}
