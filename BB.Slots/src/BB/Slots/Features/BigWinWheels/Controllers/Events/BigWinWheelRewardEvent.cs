/*
 * Immutable event carrying a total win and a sector prize. Its callback is a
 * BigWinWheelsIndexedAsyncEvent, so the callback itself carries a wheel Index.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelRewardEvent : IEvent
    {
        public readonly long TotalWin;
        public readonly SectorPrize Prize;
        public readonly BigWinWheelsIndexedAsyncEvent Callback;

        public BigWinWheelRewardEvent(long totalWin, SectorPrize prize, BigWinWheelsIndexedAsyncEvent callback) {
            TotalWin = totalWin;
            Prize = prize;
            Callback = callback;
        }
    }
}
