namespace BB.Slots.Common.Flow.StateMachine.Events
{
	/// <summary>
	/// An event the slot state machine moves between its states on.
	/// </summary>
	internal interface ISlotEvent
	{
	}
}
