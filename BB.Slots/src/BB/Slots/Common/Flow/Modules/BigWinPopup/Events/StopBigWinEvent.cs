/*
 * Event with no payload that BigWinState sends once the popup finishes.
 */
using BB.Slots.Common.Flow.StateMachine.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Events
{
    internal class StopBigWinEvent : SlotEvent, IStopBigWinEvent
    {
    }
}
