/*
 * Registers the animation component binder and factory with the IoC container, so animation
 * components from feature data can be created and bound through the shared component interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.Animation
{
	public class AnimationModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<IComponentBinder, AnimationComponentBinder>();
			container.Register<IComponentFactory, AnimationComponentFactory>();
		}
	}
}
