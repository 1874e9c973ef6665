using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Events
{
	/// <summary>
	/// Leaves the big win wheels state.
	/// </summary>
	internal interface IStopBigWinWheelsEvent : ISlotEvent
	{
	}
}
