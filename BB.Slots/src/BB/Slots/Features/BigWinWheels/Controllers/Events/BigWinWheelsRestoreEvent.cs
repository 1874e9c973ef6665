/*
 * Minigame init event that carries BigWinWheelsRestoreData, read-only, to whichever handler
 * receives it.
 */
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsRestoreEvent : MinigameInitEvent
    {
        public readonly BigWinWheelsRestoreData Data;

        public BigWinWheelsRestoreEvent(BigWinWheelsRestoreData data) {
            Data = data;
        }
    }
}
