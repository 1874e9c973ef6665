using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary
{
    /// <summary>
    /// Round summary reward animations that announce currency from the gacha placeholder.
    /// </summary>
    internal interface IGachaRoundSummaryAnimationFactory : IRoundSummaryRewardsAnimationsFactory
    {
    }
}
