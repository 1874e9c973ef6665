/*
 * Data-free event that ColoringPaintersController handles by clearing the selected painter
 * component's drawing; Default is its only instance.
 */
using BB.Controllers;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Events
{
    internal class ColoringPainterDeselectEvent : IEvent
    {
        public static readonly ColoringPainterDeselectEvent Default = new ColoringPainterDeselectEvent();

        private ColoringPainterDeselectEvent() { }
    }
}
