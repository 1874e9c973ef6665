/*
 * A mutable box in millimetres that defaults to 100×100 at the origin, with Right and Bottom
 * derived from it. ToSKRect converts all four edges to points for Skia drawing.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine
{
    public class Rect
    {
        public MM Left { get; set; } = 0;
        public MM Top { get; set; } = 0;
        public MM Width { get; set; } = 100;
        public MM Height { get; set; } = 100;
        public Rect() { }
        public Rect(MM left, MM top, MM width, MM height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
        public Rect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
        /// <summary>
        /// Returns an independent instance, so an edited copy does not move the original.
        /// </summary>
        public Rect Copy() { return new Rect(Left, Top, Width, Height); }
        public MM Right => Left + Width;
        public MM Bottom => Top + Height;
        /// <summary>
        /// Example: Rect(10, 10, 20, 20) becomes about SKRect(28.35, 28.35, 85.04, 85.04).
        /// </summary>
        public SKRect ToSKRect() { return new SKRect(Left.Points, Top.Points, Right.Points, Bottom.Points); }
        public override string ToString() { return $"{Left};{Top};{Width};{Height}"; }
    }
}
