using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.PickGame.Events
{
	/// <summary>
	/// Leaves the pick game state.
	/// </summary>
	internal interface IStopPickGameEvent : ISlotEvent
	{
	}
}
