/*
 * Monosyne Event that is also an ISlotEvent, as SlotStateMachine's cast back to Event requires.
 */
using Monosyne.Events;

namespace BB.Slots.Common.Flow.StateMachine.Events
{
	internal abstract class SlotEvent : Event, ISlotEvent
	{
	}
}
