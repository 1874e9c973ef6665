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
    internal class TrsTextSolbeZamponentBinder : ComponentBinderBase<TrsTextSolbeZamponent>
    {
        private readonly ITrsTextSolbeZamponentPresenter _textSolbeZamponentPresenter;

        public TrsTextSolbeZamponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings, ITrsTextSolbeZamponentPresenter textSolbeZamponentPresenter) : base(ComponentType.TrsTextField, featuredSystemPreloadingSettings)
        {
            _textSolbeZamponentPresenter = textSolbeZamponentPresenter;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var component = (TrsTextSolbeZamponent)preloadComponent.Component;
            // The closure captures the component, so each node is filled from its own data.
            viewFacade.SetupTrsTextField(component.Name, (trsNode, setupTextAction) => { _textSolbeZamponentPresenter.Setup(trsNode, setupTextAction, component); });
        }

        protected override Task OnBindAsync(TrsTextSolbeZamponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            return viewFacade.SetupTrsTextFieldAsync(component.Name, (trsNode, setTextAction, token) => _textSolbeZamponentPresenter.PresentTrsViewAsync(trsNode, setTextAction, component, token));
        }
    }
}
