/*
 * A slot event for starting regular spins that carries the bonus total win as a long.
 */
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.Spin.Events
{
    internal interface IStartRegularSpinsEvent : ISlotEvent
    {
        long BonusTotalWin { get; }
    }
}
