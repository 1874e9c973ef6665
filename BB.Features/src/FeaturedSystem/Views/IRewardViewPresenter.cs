/*
 * Presents the reward described by a RewardViewModel on the given node, asynchronously and
 * cancellably.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.FeaturedSystem.Components.Model;
    using Monosyne.Scene.V3;

    public interface IRewardViewPresenter
    {
        Task PresentRewardAsync(
            AbstractNode rewardNode,
            RewardViewModel rewardViewModel,
            CancellationToken token);
    }
}
