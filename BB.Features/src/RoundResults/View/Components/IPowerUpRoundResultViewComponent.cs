namespace BB.Features.RoundResults.View.Components
{
    /// <summary>
    /// The round result's reward component for the power-ups charged in the round.
    /// </summary>
    public interface IPowerUpRoundResultViewComponent : IRewardRoundResultViewComponent
    {
    }
}
