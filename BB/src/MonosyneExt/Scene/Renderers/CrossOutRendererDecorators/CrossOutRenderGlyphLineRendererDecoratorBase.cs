/*
 * Base for glyph-line decorators that draw the wrapped renderer's text and then a cross-out mark
 * through the same quad batch. Decorate must be called before either Render overload, since both
 * forward to the stored inner renderer before calling the subclass's RenderCrossOut.
 */
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Graphics.Batching;
using Monosyne.Renderers;

namespace BB.MonosyneExt.Scene.Renderers.CrossOutRendererDecorators
{
    public abstract class CrossOutRenderGlyphLineRendererDecoratorBase : IRenderGlyphLineRendererDecorator
    {
        private IRenderGlyphLineRenderer _renderer;
        protected readonly float Thickness;
        protected readonly float WidthGapMultiplier;
        protected readonly Color Color;

        protected CrossOutRenderGlyphLineRendererDecoratorBase(Color color, float thickness, float widthGapMultiplier = 0.05f)
        {
            Color = color;
            Thickness = thickness;
            WidthGapMultiplier = widthGapMultiplier;
        }

        /// <summary>
        /// Stores the inner renderer and returns this decorator in its place; calling it again
        /// replaces the inner renderer.
        /// </summary>
        public IRenderGlyphLineRenderer Decorate(IRenderGlyphLineRenderer renderer)
        {
            _renderer = renderer;
            return this;
        }

        public void Render(in RenderGlyphLine renderGlyphLine, int offset, int count, int subLayersCount, ref Vector2D position,
            ref Vector2D origin, ref Matrix2D transform, ref Color color, IQuadBatch quadBatch)
        {
            _renderer.Render(renderGlyphLine, offset, count, subLayersCount, ref position, ref origin, ref transform, ref color, quadBatch);

            // Runs after the text so the mark lands above the glyphs; the mark ignores the color
            // argument and uses the decorator's own Color.
            RenderCrossOut(renderGlyphLine, ref position, ref origin, ref transform, quadBatch);
        }

        public void Render(in RenderGlyphLine renderGlyphLine, int offset, int count, int subLayersCount, ref Vector2D position,
            Vector2D[] subLayerPositions, ref Vector2D origin, ref Matrix2D transform, ref Color color, Color[] subLayerColors, IQuadBatch quadBatch)
        {
            _renderer.Render(renderGlyphLine, offset, count, subLayersCount, ref position, subLayerPositions, ref origin, ref transform, ref color, subLayerColors, quadBatch);

            // Sub-layer positions and colors reach only the inner renderer, and the mark is drawn
            // once.
            RenderCrossOut(renderGlyphLine, ref position, ref origin, ref transform, quadBatch);
        }

        protected abstract void RenderCrossOut(in RenderGlyphLine renderGlyphLine, ref Vector2D position,
            ref Vector2D origin, ref Matrix2D transform, IQuadBatch quadBatch);
    }
}
