/*
 * Finds custom glyph views in a multi-line text block. Each glyph line is paired with the render
 * line at the same index, and every pair goes to GetCustomGlyphRenderInfo. Results from all lines
 * come out as one lazy sequence, in line order.
 */
using System.Collections.Generic;
using Monosyne.Glyph;
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphTextBlockRendererNode : CustomGlyphReferenceRenderNodeBase
    {
        public CustomGlyphTextBlockRendererNode(TextBlockRendererNode referenceNode, ICustomGlyphViewProvider glyphViewProvider) : base(referenceNode, glyphViewProvider)
        {
        }

        protected override IEnumerable<CustomGlyphRenderNodeInfo> ProcessCustomGlyphs()
        {
            IEnumerable<(GlyphBlockLine, RenderQuad[])> data = GetGlyphLineInfos();
            foreach ((GlyphBlockLine glyphLine, RenderQuad[] renderGlyphLine) in data)
            {
                Monosyne.Glyph.Glyph[] glyphs = glyphLine.Glyphs;
                int glyphLineCount = glyphLine.Count;

                IEnumerable<CustomGlyphRenderNodeInfo> containers = GetCustomGlyphRenderInfo(glyphs, glyphLineCount, renderGlyphLine);
                foreach (CustomGlyphRenderNodeInfo container in containers)
                {
                    yield return container;
                }
            }
        }

        private IEnumerable<(GlyphBlockLine, RenderQuad[])> GetGlyphLineInfos()
        {
            // Renderer must be a TextBlockRenderer or this cast throws. The render block needs at
            // least as many lines as the glyph block, since both arrays are read with the same
            // lineIndex and the count comes from the glyph block.
            var renderer = (TextBlockRenderer) Renderer;
            GlyphBlock glyphBlock = renderer.GlyphBlockProvider.GetGlyphBlock();
            RenderGlyphBlock renderGlyphBlock = renderer.RenderGlyphBlockProvider.GetRenderGlyphBlock();
            for (var lineIndex = 0; lineIndex < glyphBlock.GlyphsLines.Length; lineIndex++)
            {
                GlyphBlockLine glyphLine = glyphBlock.GlyphsLines[lineIndex];
                RenderQuad[] renderGlyphLine = renderGlyphBlock.RenderGlyphLines[lineIndex].RenderGlyphs;
                yield return (glyphLine, renderGlyphLine);
            }
        }
    }
}
