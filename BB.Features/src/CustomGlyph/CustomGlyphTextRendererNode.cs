/*
 * Single-line counterpart of the text block node. It takes the renderer's one glyph line and its
 * render quads, passes them to GetCustomGlyphRenderInfo and yields the resulting glyph views
 * lazily.
 */
using System.Collections.Generic;
using Monosyne.Glyph;
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphTextRendererNode : CustomGlyphReferenceRenderNodeBase
    {
        public CustomGlyphTextRendererNode(TextRendererNode referenceNode, ICustomGlyphViewProvider glyphViewProvider) : base(referenceNode, glyphViewProvider)
        {
        }

        protected override IEnumerable<CustomGlyphRenderNodeInfo> ProcessCustomGlyphs()
        {
            IEnumerable<(GlyphLine, RenderQuad[])> data = GetGlyphLineInfos();
            foreach ((GlyphLine glyphLine, RenderQuad[] renderGlyphLine) in data)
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

        private IEnumerable<(GlyphLine, RenderQuad[])> GetGlyphLineInfos()
        {
            // The renderer must implement ITextLineRenderer or this cast throws. Exactly one line
            // pair is yielded, read at the moment Draw enumerates the sequence.
            var renderer = (ITextLineRenderer) Renderer;
            GlyphLine glyphLine = renderer.GlyphLineProvider.GetGlyphLine();
            RenderQuad[] renderGlyph = renderer.RenderGlyphLineProvider.GetRenderGlyphLine().RenderGlyphs;
            yield return (glyphLine, renderGlyph);
        }
    }
}
