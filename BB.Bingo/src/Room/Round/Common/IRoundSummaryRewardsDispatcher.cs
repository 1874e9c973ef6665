/*
 * Takes a RoundSummaryContext and dispatches its rewards, returning nothing.
 */
namespace BB.Bingo.Room.Round.Common
{
    internal interface IRoundSummaryRewardsDispatcher
    {
        void Dispatch(RoundSummaryContext context);
    }
}
