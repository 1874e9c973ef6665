/*
 * A glyph line renderer that can also wrap another renderer and return the result.
 */
using Monosyne.Renderers;

namespace BB.MonosyneExt.Scene.Renderers
{
	public interface IRenderGlyphLineRendererDecorator : IRenderGlyphLineRenderer
	{
		IRenderGlyphLineRenderer Decorate(IRenderGlyphLineRenderer renderer);
	}
}
