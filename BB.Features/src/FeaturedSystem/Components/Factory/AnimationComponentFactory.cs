/*
 * Builds an animation component from the DTO's loop, manageable and synchronized flags.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class AnimationComponentFactory : ComponentFactoryBase
    {
        public AnimationComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.Animation;

        protected override ComponentModel Create(Dto.ComponentDto component, ComponentModel parent)
        {
            // A synchronized animation must loop. Synchronized with loop false throws
            // InvalidComponentException, while every other combination, including neither flag
            // set, is accepted.
            if (component.data.synchronized_animation && !component.data.loop)
            {
                throw new InvalidComponentException(ComponentType.Animation, "Synchronization is impossible for a once played animation.");
            }
            return new AnimationComponent(component.data.loop, component.data.is_manageable_animation, component.data.synchronized_animation);
        }
	}
}
