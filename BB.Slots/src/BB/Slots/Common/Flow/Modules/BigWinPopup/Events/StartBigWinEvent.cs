/*
 * Event that carries the popup data and a bonus total win, and can be handled as either a
 * start-big-win or a stop-bonus-spins event.
 */
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Events
{
    internal class StartBigWinEvent : SlotEvent, IStartBigWinEvent, IStopBonusSpinsEvent
    {
        public BigWinPopupData Data { get; set; }
        public long BonusTotalWin { get; set; }
    }
}
