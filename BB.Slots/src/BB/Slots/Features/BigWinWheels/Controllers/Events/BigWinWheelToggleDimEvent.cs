/*
 * Tells a wheel to dim (true) or undim (false); the spin controller flickers wheels with it.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelToggleDimEvent : IEvent
    {
        public readonly bool ShowDim;

        public BigWinWheelToggleDimEvent(bool showDim) {
            ShowDim = showDim;
        }
    }
}
