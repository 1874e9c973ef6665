/*
 * Logs duel events: initialization, state transitions from the current to the next state, timer
 * synchronization differences with a message, and the matching hide state with the duel start and
 * current times.
 */
using System;
using BB.Features.Pvp.Duel;

namespace BB.Features.Pvp.Logging
{
    internal interface IPvpDuelEventLogger
    {
        void Initialize();
        void LogDuelStateChanging(PvpDuelState currentState, PvpDuelState nextState);
        void LogTimerSynchronized(long difference, string message);
        void LogMatchingHideState(DateTime duelStartTime, DateTime currentTime);
    }
}
