/*
 * Factory that creates a glyph line renderer decorator from a CrossOutModel.
 */
namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    using BB.Features.FeaturedSystem.Components.Model;
    using BB.MonosyneExt.Scene.Renderers;

    public interface ICrossOutRenderGlyphLineRendererDecoratorFactory
    {
        IRenderGlyphLineRendererDecorator CreateDecorator(CrossOutModel crossOutModel);
    }
}
