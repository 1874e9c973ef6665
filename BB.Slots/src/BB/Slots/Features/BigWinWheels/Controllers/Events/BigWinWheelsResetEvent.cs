/*
 * Carries item prizes for a reset; unlike the other events, its field is public and writable.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsResetEvent : IEvent
    {
        public SectorPrize[] ItemPrizes;

        public BigWinWheelsResetEvent(SectorPrize[] itemPrizes) {
            ItemPrizes = itemPrizes;
        }
    }
}
