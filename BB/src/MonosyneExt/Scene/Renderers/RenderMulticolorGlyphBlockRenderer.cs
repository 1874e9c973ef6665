/*
 * Draws a glyph block in colored runs: for each line i, run j covers lineCounts[i][j] glyphs
 * starting at lineOffsets[i][j], drawn in lineColors[i][j]. For example, offsets {0,5}, counts
 * {5,3} and colors {red, blue} draw glyphs 0–4 red and 5–7 blue. The three jagged arrays need an
 * entry for each line, with counts and colors at least as long as offsets.
 */
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Graphics;
using Monosyne.Graphics.Batching;

namespace BB.MonosyneExt.Scene.Renderers
{
    public static class RenderMulticolorGlyphBlockRenderer
    {
        public static void Render(
            RenderGlyphBlock renderGlyphBlock,
            Vector2D position,
            Vector2D origin,
            Matrix2D transform,
            int length,
            int[][] lineOffsets,
            int[][] lineCounts,
            Color[][] lineColors,
            IQuadBatch quadBatch)
        {
            var scaling = renderGlyphBlock.Scale;

            // The origin is divided by the scale and the scale is folded into the transform, as in
            // the cross-out decorator.
            if (!Vector2D.Equals(scaling, Vector2D.One))
            {
                origin.X /= scaling.X;
                origin.Y /= scaling.Y;
                Matrix2D.Scale(ref transform, scaling.X, scaling.Y, out transform);
            }

            var renderGlyphLines = renderGlyphBlock.RenderGlyphLines;
            quadBatch.BeginBatch(renderGlyphBlock.Texture, length);

            for (var i = 0; i < renderGlyphLines.Length; i++)
            {
                var renderGlyphs = renderGlyphLines[i].RenderGlyphs;
                var offsets = lineOffsets[i];
                var counts = lineCounts[i];
                var colors = lineColors[i];
                for (var j = 0; j < offsets.Length; j++)
                {
                    quadBatch.AddGlyphs(renderGlyphs, offsets[j], counts[j], ref position, ref origin, ref transform, ref colors[j]);
                }
            }
        }
    }
}
