/*
 * Adds a state instance whose type must derive from ParallelState and implement ISlotState.
 */
using BB.Slots.Common.Flow.StateMachine.States;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine
{
    internal interface ISlotStatesContainer
    {
        void AddState<TState>(TState state) where TState : ParallelState, ISlotState;
    }
}
