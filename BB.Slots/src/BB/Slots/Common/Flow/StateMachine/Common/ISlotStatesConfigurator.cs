/*
 * Registers slot states by type, and registers transitions keyed by an ISlotEvent type, a source
 * state and a target state. Every state type must derive from ParallelState and implement
 * ISlotState.
 */
using BB.Slots.Common.Flow.StateMachine.Events;
using BB.Slots.Common.Flow.StateMachine.States;
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine.Common
{
    internal interface ISlotStatesConfigurator
    {
        void AddState<TState>() where TState : ParallelState, ISlotState;

        void AddTransition<TEvent, TSource, TTarget>()
            where TEvent : ISlotEvent
            where TSource : ParallelState, ISlotState
            where TTarget : ParallelState, ISlotState;
    }
}
