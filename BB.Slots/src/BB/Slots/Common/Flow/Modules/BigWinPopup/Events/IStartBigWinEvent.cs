/*
 * Slot event carrying the data for a big win popup.
 */
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Events
{
	internal interface IStartBigWinEvent : ISlotEvent
	{
		BigWinPopupData Data { get; }
	}
}
