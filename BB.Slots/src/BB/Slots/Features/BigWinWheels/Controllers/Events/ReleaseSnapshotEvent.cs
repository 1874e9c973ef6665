/*
 * Field-less event whose type alone is the message to handlers.
 */
using BB.Controllers;

namespace BB.Slots.Features.BigWinWheels.Controllers.Events
{
    internal class ReleaseSnapshotEvent : IEvent
    {
    }
}
