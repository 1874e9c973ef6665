/*
 * Registers the dynamic text binder and factory, plus the cross-out decorator factory, with the
 * IoC container so text components can be built, bound and rendered with a cross-out line.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.DynamicText.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.DynamicText
{
	public class DynamicTextModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<IComponentBinder, DynamicTextComponentBinder>();
			container.Register<IComponentFactory, DynamicTextComponentFactory>();
			container.Register<ICrossOutRenderGlyphLineRendererDecoratorFactory, CrossOutRenderGlyphLineRendererDecoratorFactory>();
		}
	}
}
