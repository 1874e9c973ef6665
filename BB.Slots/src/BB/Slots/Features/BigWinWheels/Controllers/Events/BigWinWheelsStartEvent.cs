/*
 * Minigame init event that carries BigWinWheelsStartData, read-only, to whichever handler receives
 * it.
 */
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsStartEvent : MinigameInitEvent
    {
        public readonly BigWinWheelsStartData Data;

        public BigWinWheelsStartEvent(BigWinWheelsStartData data) {
            Data = data;
        }
    }
}
