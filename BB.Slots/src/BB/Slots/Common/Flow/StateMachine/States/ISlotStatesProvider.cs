/*
 * Looks up a slot state by type, either returning it directly or through an out parameter with a
 * bool result.
 */
using Monosyne.Fsm;

namespace BB.Slots.Common.Flow.StateMachine.States
{
    internal interface ISlotStatesProvider
    {
        TState GetState<TState>() where TState : ParallelState, ISlotState;
        bool TryGetState<TState>(out TState state) where TState : ParallelState, ISlotState;
    }
}
