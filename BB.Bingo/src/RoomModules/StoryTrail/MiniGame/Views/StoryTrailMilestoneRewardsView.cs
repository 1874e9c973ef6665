/*
 * Adds no behaviour of its own beyond holding a rewards component, so every reward shown in this
 * view goes through that component.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    /// <summary>
    /// Shows milestone rewards through the shared rewards component built from "rewards_states".
    /// </summary>
    internal class StoryTrailMilestoneRewardsView : UiControl, IStoryTrailMilestoneRewardsView
    {
        public IRewardsComponent RewardsComponent { get; }

        public StoryTrailMilestoneRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // The component is looked up once here and kept for the life of the view.
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }
    }
}
