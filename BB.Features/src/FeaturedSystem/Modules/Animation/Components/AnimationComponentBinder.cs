/*
 * Binds an animation component to the view. OnBind casts the preloaded model's component to
 * AnimationComponent, then either registers a manageable animation node with the binding context
 * or starts a plain animation by name. OnBindAsync wraps the bare component in a
 * PreloadComponentModel and runs the same OnBind synchronously, returning an already completed
 * task.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;
using Monosyne.Scene.V3.Components;

namespace BB.Features.FeaturedSystem.Modules.Animation.Components
{
	public class AnimationComponentBinder : ComponentBinderBase<AnimationComponent>
	{
		public AnimationComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.Animation, featuredSystemPreloadingSettings)
		{
		}

		protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			// A preload model holding a component of any other type makes this cast throw
			// InvalidCastException.
			var component = (AnimationComponent) preloadComponent.Component;
			
			// Manageable animations are handed to the binding context for control and are not
			// auto-played.
			if (component.IsManageable)
			{
				var manageableAnimationNode = viewFacade.SetupManageableAnimation(component.Name);
				// The node from SetupManageableAnimation is paired with its component in the
				// binding context, and SetupAnimation is never called for it.
				bindingContext.AddAnimation(manageableAnimationNode, component);
				return;
			}

			// Non-manageable animations start at once, looped or once.
			var animationType = component.Loop ? "play_looped" : "play_once";
			viewFacade.SetupAnimation(component.Name, animationType);
		}

		protected override Task OnBindAsync(AnimationComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			// A plain wrapper is enough because OnBind reads only its Component.
			var model = new PreloadComponentModel(component);
			OnBind(model, viewFacade, bindingContext);
			return TaskUtils.CompletedTask;
		}
	}
}
