/*
 * State machine over PvpDuelState that starts at zeroState and turns any invalid transition the
 * base class reports into an InvalidOperationException carrying the base class's message.
 */
using System;
using System.Collections.Generic;
using BB.Features.Pvp.Duel;
using BB.StateMachine;

namespace BB.Features.Pvp.Core
{
    internal class PvpStateMachine : StateMachineBase<PvpDuelState>
    {
        public PvpStateMachine(IEnumerable<PvpDuelState> states, PvpDuelState zeroState) : base(states, zeroState)
        {
        }
        
        protected override void OnInvalidTransition(string message)
        {
            throw new InvalidOperationException(message);
        }
    }
}
