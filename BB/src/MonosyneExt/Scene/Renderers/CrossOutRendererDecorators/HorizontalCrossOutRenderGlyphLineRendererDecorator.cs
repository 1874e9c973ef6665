/*
 * Draws a horizontal strike line through a rendered glyph line. The line is placed about
 * mid-height using the line's bounds and the configured thickness, plus half of a fallback
 * descender when the font reports no descender.
 */
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Graphics.Batching;

namespace BB.MonosyneExt.Scene.Renderers.CrossOutRendererDecorators
{
    public class HorizontalCrossOutRenderGlyphLineRendererDecorator : CrossOutRenderGlyphLineRendererDecoratorBase
    {
        private readonly int _averageDescender;

        public HorizontalCrossOutRenderGlyphLineRendererDecorator(Color color, float thickness, int averageDescender = 10)
            : base(color, thickness)
        {
            _averageDescender = averageDescender;
        }

        protected override void RenderCrossOut(in RenderGlyphLine renderGlyphLine, ref Vector2D position,
            ref Vector2D origin, ref Matrix2D transform, IQuadBatch quadBatch)
        {
            var lineOffset = Vector2D.Zero;
            Matrix2D.Multiply(ref transform, ref renderGlyphLine.Offset, out lineOffset);

            var size = renderGlyphLine.Bounds;
            // Extends the line past both ends: height 40 with the default 0.05 factor gives a gap
            // of 2, so the quad starts 2 units left of the text and is 4 units wider.
            var gap = size.Height * WidthGapMultiplier;
            // With the default fallback of 10, a zero descender adds 5 to the origin offset below.
            var descendantGap = renderGlyphLine.Metrics.Descender == 0 ? _averageDescender / 2f : 0;

            var quad = new RectangleF(position.X + lineOffset.X - gap, position.Y,
                size.Width + gap * 2, Thickness);


            var origin1 = new Vector2D(origin.X, origin.Y - size.Height / 2 - Thickness - descendantGap);



            var transform1 = transform;

            var scaling = renderGlyphLine.Scale;
            // For scaled text, the origin is divided by the scale and the scale is folded into the
            // transform, so the origin stays in unscaled units.
            if (!Vector2D.Equals(scaling, Vector2D.One))
            {
                origin1.X /= scaling.X;
                origin1.Y /= scaling.Y;
                Matrix2D.Scale(ref transform1, scaling.X, scaling.Y, out transform1);
            }

            var color = Color;

            quadBatch.BeginBatch();
            quadBatch.AddQuad(ref quad, 0, 0, 0, 0, ref origin1, ref transform1, ref color);
        }
    }
}
