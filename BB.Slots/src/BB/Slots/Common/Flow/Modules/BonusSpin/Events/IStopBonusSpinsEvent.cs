/*
 * Event that ends bonus spins and carries their total win.
 */
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Events
{
	internal interface IStopBonusSpinsEvent : ISlotEvent
	{
		long BonusTotalWin { get; }
	}
}
