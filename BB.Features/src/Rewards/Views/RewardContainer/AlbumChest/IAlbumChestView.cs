/*
 * Declares a content view configured from reward container options and the RewardDestination where
 * it is shown.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    public interface IAlbumChestView : IContentView
    {
        void Configure(RewardContainerOptions options, RewardDestination rewardDestination);
    }
}
