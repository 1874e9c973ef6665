/*
 * Declares the duel state machine. It moves to a PvpDuelState asynchronously, can stop the running
 * state, and raises an event carrying a reportable error when a transition is rejected.
 */
namespace BB.Features.Pvp.Duel
{
    using System;
    using System.Threading.Tasks;

    using BB.Features.ErrorHandling;

    public interface IPvpDuelStateMachine
    {
        event Action<ErrorHandling.ErrorReporter.ReportableError> InvalidTransitionRequested;

        void StopRunningState();

        Task ToStateAsync(PvpDuelState state);
    }
}
