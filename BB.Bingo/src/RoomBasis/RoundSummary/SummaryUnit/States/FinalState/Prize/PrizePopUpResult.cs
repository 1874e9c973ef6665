/*
 * Result type of the prize pop-up; Collect is its only value.
 */
namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState.Prize
{
    public enum PrizePopUpResult
    {
        Collect
    }
}
