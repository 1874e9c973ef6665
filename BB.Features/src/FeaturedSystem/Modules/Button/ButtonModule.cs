/*
 * Registers the button component's factory, binder and product preloader with the IoC container;
 * the preloader is exposed as IButtonComponentPreloader so product data for a button's purchase
 * action can be fetched on its own.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.Button.Preloading;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.Button
{
	public class ButtonModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<IComponentFactory, ButtonComponentFactory>();
			container.Register<IComponentBinder, ButtonComponentBinder>();
			container.Register<IButtonComponentPreloader, ButtonComponentPreloader>();
		}
	}
}
