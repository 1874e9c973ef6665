/*
 * Reward view that extends the base reward view with a settable long RewardId and a position
 * relative to a given container node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Layouts;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneRewardView : IMapMilestoneRewardViewBase, IContentView, IDisposableOwner, ILayoutElementHolder
    {
        long RewardId { get; set; }
        Vector2D GetRelativePosition(ContainerNode node);
    }
}
