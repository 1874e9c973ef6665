/*
 * Connects reward-view components to the screen in one of two ways. In the preloaded path,
 * OnPreloadAsync wraps the component in a PreloadRewardViewComponentModel and fills it through the
 * preloader. OnBind then expects that same model and hands it to the presenter's synchronous Setup
 * inside the container view. The direct path, OnBindAsync, skips the preload model and has the
 * presenter create the reward view asynchronously. Both paths find the container view by the
 * component's name.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.RewardView.Preloading;
using BB.Features.FeaturedSystem.Modules.RewardView.Views;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Components
{
    public class RewardViewComponentBinder : ComponentBinderBase<RewardViewComponent>
    {
        private readonly IRewardViewPresenter _rewardViewPresenter;
        private readonly IRewardViewComponentPreloader _rewardViewComponentPreloader;

        public RewardViewComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
            IRewardViewPresenter rewardViewPresenter,
            IRewardViewComponentPreloader rewardViewComponentPreloader) : base(ComponentType.RewardView, featuredSystemPreloadingSettings)
        {
            _rewardViewPresenter = rewardViewPresenter;
            _rewardViewComponentPreloader = rewardViewComponentPreloader;
        }

        protected override async Task<PreloadComponentModel> OnPreloadAsync(RewardViewComponent component)
        {
            var preloadRewardViewModel = new PreloadRewardViewComponentModel(component);
            // CancellationToken.None is passed, so nothing can cancel this preload through its
            // token.
            await _rewardViewComponentPreloader.PreloadAsync(preloadRewardViewModel, CancellationToken.None);

            return preloadRewardViewModel;
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The cast assumes the model came from OnPreloadAsync above; any other
            // PreloadComponentModel subtype throws InvalidCastException.
            var rewardViewPreloadComponent = (PreloadRewardViewComponentModel) preloadComponent;
            var component = preloadComponent.Component;
            viewFacade.SetupContainerView(component.Type, component.Name, node =>
            {
                _rewardViewPresenter.Setup(node, rewardViewPreloadComponent);
            });
        }

        protected override Task OnBindAsync(RewardViewComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // The presenter builds the view straight from component.Model and uses the token
            // supplied by the view facade.
            return viewFacade.SetupContainerViewAsync(
                ComponentType.RewardView,
                component.Name,
                (rewardNode, token) => _rewardViewPresenter.PresentRewardAsync(rewardNode, component.Model, token));
        }
    }
}
