using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.Common.Events
{
	/// <summary>
	/// Enters the slot's enter state.
	/// </summary>
	internal interface ISlotEnterEvent : ISlotEvent
	{
	}
}
