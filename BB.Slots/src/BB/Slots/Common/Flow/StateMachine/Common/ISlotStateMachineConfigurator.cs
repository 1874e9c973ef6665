/*
 * Configures a slot states container, using a states provider to look up states.
 */
using BB.Slots.Common.Flow.StateMachine.States;

namespace BB.Slots.Common.Flow.StateMachine.Common
{
    internal interface ISlotStateMachineConfigurator
    {
        void Configure(ISlotStatesContainer stateMachine, ISlotStatesProvider slotStatesProvider);
    }
}
