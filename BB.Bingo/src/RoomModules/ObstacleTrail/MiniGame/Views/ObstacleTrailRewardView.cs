/*
 * Wraps a root node as a UI control and exposes the rewards widget found under it.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailRewardView : UiControl, IObstacleTrailRewardView, IDisposableOwner
    {
        public ObstacleTrailRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The rewards component wraps the node with id "rewards_states".
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }
    }
}
