/*
 * Loads the resources for a reward view before the view is bound. OnPreloadAsync asks
 * IRewardViewPreloader to preload the inner reward model. The call is wrapped in the base
 * PreloadResourceAsync together with the model's ErrorsAggregator and an error message. The method
 * then records on the model whether that result completed with true.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.Rewards;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Preloading
{
    public class RewardViewComponentPreloader : FeatureComponentPreloaderBase<PreloadRewardViewComponentModel>, IRewardViewComponentPreloader
    {
        private readonly IRewardViewPreloader _rewardViewPreloader;

        public RewardViewComponentPreloader(IErrorHandler errorHandler, IRewardViewPreloader rewardViewPreloader) : base(
            errorHandler)
        {
            _rewardViewPreloader = rewardViewPreloader;
        }

        protected override ComponentType SupportedType => ComponentType.RewardView;

        protected override async Task OnPreloadAsync(PreloadRewardViewComponentModel preloadComponentModel, CancellationToken token)
        {
            var component = preloadComponentModel.RewardViewComponent;
            var preloadRewardResult = await PreloadResourceAsync(() =>
                    _rewardViewPreloader.PreloadAsync(component.Model.Model, token), preloadComponentModel.ErrorsAggregator,
                "Can not load reward view",
                token);
            // Any other outcome, including a completed false, leaves IsRewardViewPreloaded false,
            // and so IsReady is false too.
            preloadComponentModel.IsRewardViewPreloaded = preloadRewardResult.IsCompletedAndResultTrue();
        }
    }
}
