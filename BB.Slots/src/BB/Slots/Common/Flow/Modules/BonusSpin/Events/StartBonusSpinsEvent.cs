/*
 * Event that starts bonus spins; it also implements the interfaces for stopping regular spins and
 * the pick game, so one event carries all three meanings.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.Modules.Spin.Events;
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Events
{
    internal class StartBonusSpinsEvent : SlotEvent, IStartBonusSpinsEvent, IStopRegularSpinsEvent, IStopPickGameEvent
    {
        public bool IsRestore { get; set; }
        public bool IsSuspended { get; set; }
        public BonusSpinResultData BonusData { get; set; }
    }
}
