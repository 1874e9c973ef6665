/*
 * A single event object that implements the start-regular-spins interface and four stop-event
 * interfaces, so handlers of any of those types receive it. It also carries a settable bonus total
 * win.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Events
{
	using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
	using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
	using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
	using BB.Slots.Common.Flow.Modules.PickGame.Events;
	using BB.Slots.Common.Flow.StateMachine.Events;

	class StartRegularSpinsEvent : SlotEvent, IStartRegularSpinsEvent, IStopBonusSpinsEvent,
		IStopPickGameEvent, IStopBigWinWheelsEvent, IStopBigWinEvent
	{
		public long BonusTotalWin { get; set; }
	}
}
