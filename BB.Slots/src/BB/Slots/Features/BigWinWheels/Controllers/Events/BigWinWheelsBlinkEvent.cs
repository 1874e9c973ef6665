/*
 * Asks the spin controller to run its blink sequence ending on the ActiveWheels indexes; Callback
 * goes to HandleAsyncEvent.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsBlinkEvent : IEvent
    {
        public readonly int[] ActiveWheels;
        public readonly IAsyncEvent Callback;

        public BigWinWheelsBlinkEvent(int[] activeWheels, IAsyncEvent callback) {
            ActiveWheels = activeWheels;
            Callback = callback;
        }
    }
}
