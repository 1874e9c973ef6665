/*
 * Immutable event naming a wheel by index and a stop index for it, with an IAsyncEvent callback of
 * the kind handlers pass to HandleAsyncEvent.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelAccelerateEvent : IEvent
    {
        public readonly int StopIndex;
        public readonly int WheelIndex;
        public readonly IAsyncEvent Callback;

        public BigWinWheelAccelerateEvent(int stopIndex, int wheelIndex, IAsyncEvent callback) {
            StopIndex = stopIndex;
            WheelIndex = wheelIndex;
            Callback = callback;
        }
    }
}
