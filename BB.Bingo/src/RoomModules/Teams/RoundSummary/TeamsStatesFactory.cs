/*
 * Supplies the teams step to the round summary state machine: each Create call yields one new
 * TeamsState built by the injected factory function.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.Teams.RoundSummary
{
    public class TeamsStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly Func<RoundSummaryStateParameters, TeamsState>  _createTeamsStateFunc;
        public TeamsStatesFactory(Func<RoundSummaryStateParameters, TeamsState> createTeamsStateFunc)
        {
            _createTeamsStateFunc = createTeamsStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // Because this is an iterator, the TeamsState is only constructed when the caller
            // enumerates the result.
            yield return _createTeamsStateFunc.Invoke(RoundSummaryStateParameters.Empty);
        }
    }
}
