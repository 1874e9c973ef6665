/*
 * Declares creation of a sized content view for reward container options at a given
 * RewardDestination.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Rewards.Views.RewardContainer
{
    public interface IRewardContainerViewFactory
    {
        IContentView CreateRewardContainer(RewardContainerOptions options, RewardDestination rewardDestination, Size size);
    }
}
