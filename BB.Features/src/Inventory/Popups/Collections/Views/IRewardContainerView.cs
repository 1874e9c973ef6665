/*
 * A content view exposing a ContainerNode placeholder for rewards, plus three sizes: the reward,
 * its icon and a big icon.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    public interface IRewardContainerView : IContentView
    {
        Size RewardSize { get; }
        ContainerNode RewardPlaceholder { get; }
        Size RewardIconSize { get; }
        Size BigRewardIconSize { get; }
    }
}
