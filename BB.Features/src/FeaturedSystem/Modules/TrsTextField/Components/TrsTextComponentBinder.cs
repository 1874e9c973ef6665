/*
 * Registers the reward text fields for the TrsTextField component type. Each bind passes the view
 * facade the component's name and a callback. The facade calls that callback with the field's node
 * and a text setter, and the presenter fills the field from the reward lookup.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.TrsTextField.Views;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Components
{
    /// <summary>
    /// Binds reward text fields on both the preloaded synchronous path and the async path, both
    /// through the same presenter.
    /// </summary>
    internal class TrsTextComponentBinder : ComponentBinderBase<TrsTextComponent>
    {
        private readonly ITrsTextComponentPresenter _textComponentPresenter;

        /// <summary>
        /// The base gets ComponentType.TrsTextField, the same type each TrsTextComponent is built
        /// with.
        /// </summary>
        public TrsTextComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings, ITrsTextComponentPresenter textComponentPresenter) : base(ComponentType.TrsTextField, featuredSystemPreloadingSettings)
        {
            _textComponentPresenter = textComponentPresenter;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The direct cast throws InvalidCastException if the preloaded component is of another
            // type.
            var component = (TrsTextComponent)preloadComponent.Component;
            // The closure captures the component, so each node is filled from its own data.
            viewFacade.SetupTrsTextField(component.Name, (trsNode, setupTextAction) => { _textComponentPresenter.Setup(trsNode, setupTextAction, component); });
        }

        protected override Task OnBindAsync(TrsTextComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The facade's task is returned without being awaited here, and the cancellation token
            // the facade supplies is passed on to the presenter.
            return viewFacade.SetupTrsTextFieldAsync(component.Name, (trsNode, setTextAction, token) => _textComponentPresenter.PresentTrsViewAsync(trsNode, setTextAction, component, token));
        }
    }
}
