/*
 * Connects styled-UI components to the screen in the same two ways as the reward-view binder.
 * OnPreloadAsync wraps the component in a PreloadStyledUiComponentModel and fills it through the
 * styled-UI preloader. OnBind then passes that model and the binding context to the presenter's
 * synchronous Setup inside the container view. OnBindAsync instead lets the presenter build the
 * view asynchronously from the component itself. Unlike the reward views, both paths hand the
 * binding context to the presenter.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.StyledUi.Preloading;
using BB.Features.FeaturedSystem.Modules.StyledUi.Views;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Components
{
    public class StyledUiComponentBinder : ComponentBinderBase<StyledUiComponent>
    {
        private readonly IStyledUiComponentPresenter _styledUiComponentPresenter;
        private readonly IStyledUiComponentPreloader _styledUiComponentPreloader;

        public StyledUiComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
            IStyledUiComponentPresenter styledUiComponentPresenter,
            IStyledUiComponentPreloader styledUiComponentPreloader) : base(ComponentType.StyledUiComponent,
            featuredSystemPreloadingSettings)
        {
            _styledUiComponentPresenter = styledUiComponentPresenter;
            _styledUiComponentPreloader = styledUiComponentPreloader;
        }

        protected override async Task<PreloadComponentModel> OnPreloadAsync(StyledUiComponent component)
        {
            var preloadStyledUiModel = new PreloadStyledUiComponentModel(component);
            // The preload gets CancellationToken.None, so no token stops it once it has started;
            // the filled model is then returned for OnBind to use.
            await _styledUiComponentPreloader.PreloadAsync(preloadStyledUiModel, CancellationToken.None);

            return preloadStyledUiModel;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // Throws InvalidCastException if the model did not come from OnPreloadAsync.
            var styledUiPreloadComponent = (PreloadStyledUiComponentModel) preloadComponent;
            var component = preloadComponent.Component;
            viewFacade.SetupContainerView(component.Type, component.Name, node =>
            {
                _styledUiComponentPresenter.Setup(node, styledUiPreloadComponent, bindingContext);
            });
        }

        protected override Task OnBindAsync(StyledUiComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The presenter receives the container node, the component, the binding context and
            // the token supplied by the view facade.
            return viewFacade.SetupContainerViewAsync(ComponentType.StyledUiComponent, component.Name, (node, token) =>
            {
                return _styledUiComponentPresenter.PresentAsync(node, component, bindingContext, token);
            });
        }
    }
}
