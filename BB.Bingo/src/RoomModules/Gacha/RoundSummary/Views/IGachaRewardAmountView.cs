using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary.Views
{
    /// <summary>
    /// The amount label of a gacha reward flying out of the round summary.
    /// </summary>
    public interface IGachaRewardAmountView : IRewardAmountView
    {
    }
}
