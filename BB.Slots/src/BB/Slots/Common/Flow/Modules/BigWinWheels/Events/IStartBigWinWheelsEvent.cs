/*
 * Event that starts big win wheels, carrying both start and restore data together with an
 * IsRestore flag.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.StateMachine.Events;
using BB.Slots.Common.Networking.Models;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Events
{
	internal interface IStartBigWinWheelsEvent : ISlotEvent
	{
		bool IsRestore { get; }

		BigWinWheelsStartData BwwStartData { get; }
		BigWinWheelsRestoreData BwwRestoreData { get; }
	}
}
