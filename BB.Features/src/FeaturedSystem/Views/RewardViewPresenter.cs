/*
 * Builds the view for a reward and places it inside the reward node's mc_placeholder container.
 * The placeholder is checked before the factory runs, so a missing placeholder logs an error and
 * creates nothing.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Components.Model;
    using BB.Features.Rewards;
    using BB.Features.Utils;
    using Core;
    using Monosyne;
    using Monosyne.Scene.V3;
    using XLog;

    public class RewardViewPresenter : IRewardViewPresenter
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("RewardViewPresenter");
        private readonly IRewardViewFactory _rewardViewFactory;

        public RewardViewPresenter(IRewardViewFactory rewardViewFactory)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        public async Task PresentRewardAsync(AbstractNode rewardNode, RewardViewModel rewardViewModel, CancellationToken token)
        {
            var ph = rewardNode.FindById<ContainerNode>("mc_placeholder");
            if (ph is null)
            {
                Log.Error("RewardView should nave mc_placeholder");
                return;
            }
            // The factory gets rewardViewModel.Model and the token; the token is not used anywhere
            // else in this method.
            var creationResult = await _rewardViewFactory.CreateAsync(rewardViewModel.Model, token);
            // A creation result that is not completed leaves the placeholder untouched, and
            // nothing is logged.
            if (creationResult.IsCompleted)
            {
                ph.AddWithScalingAndExpandContainerHorizontally(creationResult.Result);
            }
        }
    }
}
