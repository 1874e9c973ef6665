/*
 * Maps a CrossOutModel to a glyph-line renderer decorator that draws the strike-through with the
 * model's color and thickness.
 */
using System;
using BB.Features.FeaturedSystem.Components.Model;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Scene.Renderers.CrossOutRendererDecorators;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class CrossOutRenderGlyphLineRendererDecoratorFactory : ICrossOutRenderGlyphLineRendererDecoratorFactory
    {
        public IRenderGlyphLineRendererDecorator CreateDecorator(CrossOutModel crossOutModel)
        {
            // Horizontal is the only strategy handled here. None or any other value throws
            // ArgumentOutOfRangeException, so callers must filter out None first, as
            // DynamicTextComponentBinder does.
            if (crossOutModel.Strategy == CrossOutStrategyType.Horizontal)
            {
                return new HorizontalCrossOutRenderGlyphLineRendererDecorator(
                    crossOutModel.Color, crossOutModel.Thickness, 10);
            }

            throw new ArgumentOutOfRangeException($"TextRenderer doesn't exist for strategy {crossOutModel.Strategy}");
        }
    }
}
