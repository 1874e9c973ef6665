/*
 * Data-free event; the private constructor makes the shared Default instance the only one that
 * exists.
 */
using BB.Controllers;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Events
{
    internal class ColoringPackDeactivatedEvent : IEvent
    {
        public static readonly ColoringPackDeactivatedEvent Default = new ColoringPackDeactivatedEvent();

        private ColoringPackDeactivatedEvent() { }
    }
}
