/*
 * Builds parameters of type T from a round summary context.
 */
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomBasis.Ranks.RoundSummary
{
    internal interface IRoundSummaryStateParametersFactory<T>
    {
        T GetParameters(RoundSummaryContext context);
    }
}
