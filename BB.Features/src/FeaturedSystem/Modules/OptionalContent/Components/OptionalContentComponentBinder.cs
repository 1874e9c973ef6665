/*
 * Binds an optional-content component by setting the named element's visibility from the
 * component's Visible flag. The preloaded path casts the component out of the preload model. The
 * async path wraps the component in a plain PreloadComponentModel, calls the same OnBind and
 * returns an already completed task, so both paths do the same work.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Modules.OptionalContent.Components
{
    public class OptionalContentComponentBinder : ComponentBinderBase<OptionalContentComponent>
    {
        public OptionalContentComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.OptionalContent, featuredSystemPreloadingSettings)
        {
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var component = (OptionalContentComponent) preloadComponent.Component;
            viewFacade.SetupVisible(ComponentType.OptionalContent, component.Name, component.Visible);
        }

        protected override Task OnBindAsync(OptionalContentComponent component,
            IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            OnBind(new PreloadComponentModel(component), viewFacade, bindingContext);
            return Task.CompletedTask;
        }
    }
}
