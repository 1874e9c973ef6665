/*
 * Event that starts bonus spins, flagged as restore or suspended and carrying the bonus result
 * data.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Events
{
	internal interface IStartBonusSpinsEvent : ISlotEvent
	{
		bool IsRestore { get; }
		bool IsSuspended { get; }
		BonusSpinResultData BonusData { get; }
	}
}
