/*
 * Async event that also carries a wheel index, fixed at construction.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsIndexedAsyncEvent : AsyncEvent
    {
        public readonly int Index;

        public BigWinWheelsIndexedAsyncEvent(int index) {
            Index = index;
        }
    }
}
