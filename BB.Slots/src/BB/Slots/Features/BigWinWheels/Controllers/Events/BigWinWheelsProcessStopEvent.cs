/*
 * Reports a wheel stop with its prize. The spin controller plays particle feedback for Index and
 * Prize under HandleAsyncEvent with Callback.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsProcessStopEvent : IEvent
    {
        public readonly int Index;
        public readonly SectorPrize Prize;
        public readonly IAsyncEvent Callback;

        public BigWinWheelsProcessStopEvent(int index, SectorPrize prize, IAsyncEvent callback) {
            Index = index;
            Prize = prize;
            Callback = callback;
        }
    }
}
