/*
 * Maps a CrossOutModel to the glyph-line renderer decorator that draws its cross-out line.
 */
using System;
using BB.Features.FeaturedSystem.Components.Model;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Scene.Renderers.CrossOutRendererDecorators;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
	public class CrossOutRenderGlyphLineRendererDecoratorFactory : ICrossOutRenderGlyphLineRendererDecoratorFactory
	{
		public IRenderGlyphLineRendererDecorator CreateDecorator(CrossOutModel crossOutModel)
		{
			switch (crossOutModel.Strategy)
			{
				case CrossOutStrategyType.Horizontal:
					// Only Horizontal is supported, passing the model's color and thickness plus a
					// fixed 10; None and any other strategy throw, so CrossOutModel.Empty must not
					// be passed here.
					return new HorizontalCrossOutRenderGlyphLineRendererDecorator(crossOutModel.Color, crossOutModel.Thickness, 10);
				default:
					throw new ArgumentOutOfRangeException($"TextRenderer doesn't exist for strategy {crossOutModel.Strategy}");
			}
		}
	}
}
