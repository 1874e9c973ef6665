/*
 * Wraps the final milestone's rewards container node and exposes only a rewards component, built
 * over its "rewards_states" child when the view is constructed.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal class CatchAndFireFinalMilestoneRewardsContainerView : UiControl, ICatchAndFireFinalMilestoneRewardsContainerView
    {
        public CatchAndFireFinalMilestoneRewardsContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }
    }
}
