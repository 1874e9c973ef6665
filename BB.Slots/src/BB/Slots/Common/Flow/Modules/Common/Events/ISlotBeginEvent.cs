using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.Common.Events
{
	/// <summary>
	/// Leaves the slot's enter state.
	/// </summary>
	internal interface ISlotBeginEvent : ISlotEvent
	{
	}
}
