/*
 * A slot event marking slot entry; it adds no members of its own.
 */
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.Common.Events
{
    internal class SlotEnterEvent : SlotEvent, ISlotEnterEvent
    {
    }
}
