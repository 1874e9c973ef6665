/*
 * Minigame end event that hands the wheels' spin result model, read-only as WheelsResponse, to its
 * handler.
 */
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsCompletedEvent : MinigameEndEvent
    {
        public readonly SpinResultModel WheelsResponse;

        public BigWinWheelsCompletedEvent(SpinResultModel response) {
            WheelsResponse = response;
        }
    }
}
