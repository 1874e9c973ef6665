namespace BB.Features.RoundResults.View.Components
{
    /// <summary>
    /// The round result's reward component for the credits won in the round.
    /// </summary>
    public interface ICreditsRoundResultViewComponent : IRewardRoundResultViewComponent
    {
    }
}
