/*
 * Puts a reward view into a component's node. Both methods look for a container with id
 * mc_placeholder; if it is absent they log an error and return. Otherwise they create the view
 * through IRewardViewFactory and add it with scaling and horizontal expansion of the container.
 * PresentRewardAsync creates the view asynchronously from the model. Setup calls
 * CreatePreloadedView synchronously and is meant for use after the preloader has handled the same
 * model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Modules.RewardView.Preloading;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Components.Model;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.FeaturedSystem.Modules.RewardView.Views
{
    public class RewardViewPresenter : IRewardViewPresenter
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(RewardViewPresenter));

        private readonly IRewardViewFactory _rewardViewFactory;

        public RewardViewPresenter(IRewardViewFactory rewardViewFactory)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        public async Task PresentRewardAsync(AbstractNode rewardNode, RewardViewModel rewardViewModel, CancellationToken token)
        {
            var ph = rewardNode.FindById<ContainerNode>("mc_placeholder");
            if (ph == null)
            {
                Log.Error($"{nameof(ComponentType.RewardView)} should nave mc_placeholder");
                return;
            }

            var rewardViewResult = await _rewardViewFactory.CreateAsync(rewardViewModel.Model, token);
            // A result that isn't completed leaves the placeholder empty, and nothing is logged.
            if (rewardViewResult.IsCompleted)
            {
                ph.AddWithScalingAndExpandContainerHorizontally(rewardViewResult.Result);
            }
        }

        public void Setup(AbstractNode rewardNode, PreloadRewardViewComponentModel preloadComponent)
        {
            var rewardViewComponent = preloadComponent.RewardViewComponent;
            var ph = rewardNode.FindById<ContainerNode>("mc_placeholder");
            if (ph == null)
            {
                Log.Error($"{nameof(ComponentType.RewardView)} should nave mc_placeholder");
                return;
            }

            var rewardViewResult = _rewardViewFactory.CreatePreloadedView(rewardViewComponent.Model.Model);
            // This follows the same rule as PresentRewardAsync: only a completed result is added
            // to the placeholder.
            if (rewardViewResult.IsCompleted)
            {
                ph.AddWithScalingAndExpandContainerHorizontally(rewardViewResult.Result);
            }
        }
    }
}
