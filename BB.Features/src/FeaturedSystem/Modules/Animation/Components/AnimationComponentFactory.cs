/*
 * Builds AnimationComponent models from component DTOs by copying the loop, manageable and
 * synchronized flags straight from the DTO data.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.Animation.Components
{
	public class AnimationComponentFactory: ComponentFactoryBase
	{
		public AnimationComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.Animation;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			// Synchronization needs a looping animation: synchronized_animation true with loop
			// false throws InvalidComponentException, while every other combination, including
			// both flags false, is accepted.
			if (component.data.synchronized_animation && !component.data.loop)
			{
				throw new InvalidComponentException(
					ComponentType.Animation,
					"Synchronization is impossible for a once played animation.");
			}

			return new AnimationComponent(
				component.data.loop,
				component.data.is_manageable_animation,
				component.data.synchronized_animation);
		}
	}
}
