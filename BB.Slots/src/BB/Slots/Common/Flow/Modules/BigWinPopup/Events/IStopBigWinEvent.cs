using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Events
{
	/// <summary>
	/// Leaves the big win state.
	/// </summary>
	internal interface IStopBigWinEvent : ISlotEvent
	{
	}
}
