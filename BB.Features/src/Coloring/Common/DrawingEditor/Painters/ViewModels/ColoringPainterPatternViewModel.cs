/*
 * Wraps a pattern painter model; ColoringPainterPatternTemplateView uses its pack key, type and
 * painter key to load a preview, and GetPainter returns the same model as the base type.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels
{
    internal class ColoringPainterPatternViewModel : ColoringPainterViewModelBase
    {
        public readonly ColoringPainterPatternModel Painter;

        public ColoringPainterPatternViewModel(ColoringPainterPatternModel painter)
        {
            Painter = painter;
        }

        public override ColoringPainterModelBase GetPainter()
        {
            return Painter;
        }
    }
}
