/*
 * Binds a SubmitFormComponent to the view by giving the view facade a callback that builds a
 * SubmitFormPresenter for the form node, passing in the form's model and sub-components.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Views;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Components
{
    public class SubmitFormComponentBinder : ComponentBinderBase<SubmitFormComponent>
    {
        public SubmitFormComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.Form, featuredSystemPreloadingSettings)
        {
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext)
        {
            // The cast assumes the preload model carries a SubmitFormComponent; any other
            // component type throws InvalidCastException.
            var formComponent = (SubmitFormComponent) preloadComponent.Component;
            viewFacade.SetupSubmitForm(formComponent.Name, formNode => new SubmitFormPresenter(formNode, formComponent.Model, formComponent.SubComponents));
        }

        /// <summary>
        /// The async path wraps the component in a plain PreloadComponentModel and reuses OnBind,
        /// so both paths set up the form the same way and this one finishes synchronously.
        /// </summary>
        protected override Task OnBindAsync(SubmitFormComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            OnBind(new PreloadComponentModel(component), viewFacade, bindingContext);
            return TaskUtils.CompletedTask;
        }
    }
}
