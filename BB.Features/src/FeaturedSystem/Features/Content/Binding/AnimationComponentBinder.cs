/*
 * Binds an animation component to the view in one of two ways. A manageable animation is set up as
 * a node and registered in the binding context together with its component. Any other animation is
 * started at once, looped or played once, and is not registered.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class AnimationComponentBinder : ComponentBinderBase<AnimationComponent>
    {
        public AnimationComponentBinder()
            : base(ComponentType.Animation)
        { }

        protected override Task OnBindAsync(AnimationComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            if (component.IsManageable)
            {
                AbstractNode animation = viewFacade.SetupManageableAnimation(component.Name);
                bindingContext.AddAnimation(animation, component);
            }
            else
            {
                // Loop only chooses the mode string passed to SetupAnimation, so it has no effect
                // on manageable animations.
                string mode = component.Loop ? "play_looped" : "play_once";
                viewFacade.SetupAnimation(component.Name, mode);
            }

            return TaskUtils.CompletedTask;
        }
    }
}
