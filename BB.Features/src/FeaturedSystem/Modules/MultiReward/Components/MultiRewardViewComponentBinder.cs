/*
 * Binds a multi-reward component to a featured view by one of two paths. The preloaded path runs
 * OnPreloadAsync first, which wraps the component in a preload model and fills it through the
 * preloader. OnBind then registers external fonts if they are configured and passes the container
 * node and preload model to the presenter's synchronous Setup. The direct path, OnBindAsync, loads
 * the fonts itself and lets the presenter load the layout asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.MultiReward.Preloading;
using BB.Features.FeaturedSystem.Modules.MultiReward.Views;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Components
{
    public class MultiRewardViewComponentBinder : ComponentBinderBase<MultiRewardViewComponent>
    {
        private readonly IMultiRewardViewPresenter _rewardViewPresenter;
        private readonly IMultiRewardViewComponentPreloader _multiRewardViewComponentPreloader;

        public MultiRewardViewComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
            IMultiRewardViewPresenter rewardViewPresenter,
            IMultiRewardViewComponentPreloader multiRewardViewComponentPreloader)
            : base(ComponentType.MultiRewardView, featuredSystemPreloadingSettings)
        {
            _rewardViewPresenter = rewardViewPresenter;
            _multiRewardViewComponentPreloader = multiRewardViewComponentPreloader;
        }

        protected override async Task<PreloadComponentModel> OnPreloadAsync(MultiRewardViewComponent component)
        {
            var preloadMultiRewardModel = new PreloadMultiRewardViewComponentModel(component);
            // The preload runs without cancellation. The model is returned even when resources
            // failed, and its flags record what loaded.
            await _multiRewardViewComponentPreloader.PreloadAsync(preloadMultiRewardModel, CancellationToken.None);
            return preloadMultiRewardModel;
        }


        protected override void OnBind(PreloadComponentModel preloadComponent,
            IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The cast assumes the preload model was built by OnPreloadAsync above.
            var multiRewardPreloadComponent = (PreloadMultiRewardViewComponentModel) preloadComponent;
            var component = multiRewardPreloadComponent.MultiRewardViewComponent;
            if (multiRewardPreloadComponent.HasExternalFonts)
            {
                // Runs before the container setup below, so the font source is registered before
                // the presenter builds the layout.
                viewFacade.LoadExternalSrc(component.Config.fonts_path, component.FeatureId);
            }

            viewFacade.SetupContainerView(component.Type, component.Name, node =>
            {
                _rewardViewPresenter.Setup(node, multiRewardPreloadComponent);
            });
        }

        protected override async Task OnBindAsync(MultiRewardViewComponent component,
            IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var fonts = component.Config.fonts_path;
            if (component.Config.use_external_fonts)
            {
                // A failed font load aborts the bind by throwing, whereas the presenter reports
                // its own layout errors and returns.
                if (!await viewFacade.LoadExternalSrcAsync(fonts, component.FeatureId))
                {
                    throw new ComponentLoadException(component.Type, $"Can not load external src by path: {fonts}");
                }
            }
            
            // The facade supplies the container node and a token, and the presenter's task is
            // handed back to the facade's setup call.
            await viewFacade.SetupContainerViewAsync(ComponentType.MultiRewardView, component.Name, (rewardNode, token) =>
                _rewardViewPresenter.PresentRewardAsync(rewardNode, component, token));
        }
    }
}
