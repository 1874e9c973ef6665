using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.Spin.Events
{
	/// <summary>
	/// Leaves the regular spins state.
	/// </summary>
	internal interface IStopRegularSpinsEvent : ISlotEvent
	{
	}
}
