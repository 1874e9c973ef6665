/*
 * Tells a wheel to show or hide bet-more; the spin controller sends true to wheels outside the
 * final blink.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsToggleBetMoreEvent : IEvent
    {
        public readonly bool ShowBetMore;

        public BigWinWheelsToggleBetMoreEvent(bool showBetMore) {
            ShowBetMore = showBetMore;
        }
    }
}
