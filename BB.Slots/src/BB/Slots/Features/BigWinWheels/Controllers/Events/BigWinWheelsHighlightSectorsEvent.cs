/*
 * Field-less signal the spin controller sends to every wheel to highlight sectors.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class BigWinWheelsHighlightSectorsEvent : IEvent
    {
    }
}
