/*
 * Wraps a color painter model for a painter list item; ColoringPainterColorTemplateView reads its
 * Color, and GetPainter hands out the same model as the base type.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels
{
    internal class ColoringPainterColorViewModel : ColoringPainterViewModelBase
    {
        public readonly ColoringPainterColorModel Painter;

        public ColoringPainterColorViewModel(ColoringPainterColorModel painter)
        {
            Painter = painter;
        }

        public override ColoringPainterModelBase GetPainter()
        {
            return Painter;
        }
    }
}
