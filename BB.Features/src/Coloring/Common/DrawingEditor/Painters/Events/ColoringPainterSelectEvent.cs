/*
 * Event carrying the chosen painter model; ColoringPaintersController applies that painter to the
 * selected painter component when it receives it.
 */
using BB.Controllers;
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Events
{
    internal class ColoringPainterSelectEvent : IEvent
    {
        public readonly ColoringPainterModelBase Painter;

        public ColoringPainterSelectEvent(ColoringPainterModelBase painter)
        {
            Painter = painter;
        }
    }
}
