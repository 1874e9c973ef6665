/*
 * A single event that carries either start data or restore data, and is also typed as a
 * stop-bonus-spins event. The entered state uses start data whenever BwwStartData is set.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Events
{
    internal class StartBigWinWheelsEvent : SlotEvent, IStartBigWinWheelsEvent, IStopBonusSpinsEvent
    {
        public bool IsRestore { get; set; }
        public long BonusTotalWin { get; set; }
        public BigWinWheelsStartData BwwStartData { get; set; }
        public BigWinWheelsRestoreData BwwRestoreData { get; set; }
    }
}
