/*
 * Creates the round summary states for a context as an IEnumerable, which the type alone does not
 * promise is materialized.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States
{
    public interface IRoundSummaryStatesSetFactory
    {
        IEnumerable<RoundSummaryState> Create(RoundSummaryContext context);
    }
}
