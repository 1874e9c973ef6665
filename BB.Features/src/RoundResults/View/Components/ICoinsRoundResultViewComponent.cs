namespace BB.Features.RoundResults.View.Components
{
    /// <summary>
    /// The round result's reward component for the coins won in the round.
    /// </summary>
    public interface ICoinsRoundResultViewComponent : IRewardRoundResultViewComponent
    {
    }
}
